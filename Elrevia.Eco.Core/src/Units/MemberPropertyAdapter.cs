/*
 * Has no members except its initializer. Its static constructor forces the Delphi System unit,
 * BORepresentationConst and FrontsidePolicy to initialize, in that order, then calls the empty
 * InitMemberAdapter.
 */
using Elrevia.Eco.ObjectImplementation;
namespace Elrevia.Eco.Internal.Units
{
	public sealed class MemberPropertyAdapter
	{

		// Static initializer shim
		static MemberPropertyAdapter()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BORepresentationConst).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(FrontsidePolicy).TypeHandle);
			InitMemberAdapter();
		}
		/// <summary>
		/// Static initializer
		/// </summary>
		public static void InitMemberAdapter()
		{
		}
	}

}
