/*
 * Triggers static initialization of the types this class relies on, one after another, and then
 * runs its own initialization hook from the static constructor.
 */
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco;
namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldOptimisticLockingSupport
	{
		static BoldOptimisticLockingSupport()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldLockRegions).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldIndexableList).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldTaggedValueSupport).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BORepresentationConst).TypeHandle);
			// Called last, so anything it does can rely on the dependency types above having
			// already been initialized.
			InitializeLockingSupport();
		}

		public static void InitializeLockingSupport()
		{
		}
	}
}
