using System.Runtime.CompilerServices;

namespace Elrevia.Eco.Internal.Units
{
	/// <summary>
	/// Unit class of the default persistence controller; its static constructor starts the units
	/// it uses.
	/// </summary>
	public sealed class BoldPersistenceControllerDefault
	{
		static BoldPersistenceControllerDefault()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldPMappers).TypeHandle);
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
