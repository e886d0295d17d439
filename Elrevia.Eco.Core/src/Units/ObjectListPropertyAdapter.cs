/*
 * Exists only to order initialization. The static constructor forces the Delphi System unit,
 * BoldDefs, BORepresentationConst, FrontsidePolicy and MemberPropertyAdapter to initialize in that
 * sequence, then calls the empty InitObjectListAdapter. Each forced type initializes at most once,
 * so later requests have no further effect.
 */
using Elrevia.Eco.Cache;
namespace Elrevia.Eco.Internal.Units
{
	public sealed class ObjectListPropertyAdapter
	{

		// Static initializer shim
		static ObjectListPropertyAdapter()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BORepresentationConst).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(FrontsidePolicy).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MemberPropertyAdapter).TypeHandle);
			InitObjectListAdapter();
		}
		/// <summary>
		/// Static initializer
		/// </summary>
		public static void InitObjectListAdapter()
		{
		}
	}
}
