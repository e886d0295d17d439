/*
 * Forces initialization of the System and BoldMeta units, in that order, and then calls its own
 * empty initialization hook.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Units;

namespace Elrevia.Eco.Units
{
	public sealed class MoldModelProvider
	{
		static MoldModelProvider()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);

			InitializeModelProvider();
		}

		public static void InitializeModelProvider()
		{
		}
	}
}
