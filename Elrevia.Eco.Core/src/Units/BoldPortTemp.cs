/*
 * Forces initialization of System, BoldDefs and BoldCommonConst in that order, then calls its own
 * empty hook.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldPortTemp
	{
		static BoldPortTemp()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldCommonConst).TypeHandle);

			InitializePortTemp();
		}

		public static void InitializePortTemp()
		{
		}
	}
}
