using System.Runtime.CompilerServices;

namespace Elrevia.Eco.Internal.Units
{
	/// <summary>
	/// Unit class of the free-standing values; its static constructor starts the units they use.
	/// </summary>
	public sealed class BoldFreeStandingValues
	{
		static BoldFreeStandingValues()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
			Initialize();
		}

		/// <summary>
		/// Calling this forces this unit's static constructor to run.
		/// </summary>
		public static void Initialize()
		{
		}
	}
}
