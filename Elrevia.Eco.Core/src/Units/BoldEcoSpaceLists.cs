/*
 * Has no members except a static constructor, which initializes the Delphi System unit and then
 * calls the empty InitEcoSpaceLists.
 */
using Elrevia.Eco;
namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldEcoSpaceLists
	{

		// Static initializer shim
		static BoldEcoSpaceLists()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			InitEcoSpaceLists();
		}
		/// <summary>
		/// Static initializer
		/// </summary>
		public static void InitEcoSpaceLists()
		{
		}
	}
}
