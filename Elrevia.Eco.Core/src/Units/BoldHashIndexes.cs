/*
 * Forces initialization of the System, BoldIndex, BoldPortTemp and BoldUtils classes in that
 * order. It then calls its empty initialization hook and defines nothing else.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldHashIndexes
	{
		static BoldHashIndexes()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldIndex).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldPortTemp).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);

			InitializeHashIndexes();
		}

		public static void InitializeHashIndexes()
		{
		}
	}
}
