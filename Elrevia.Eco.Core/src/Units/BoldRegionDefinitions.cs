/*
 * Defines one byte constant, beRegionDefinitionClearing. Its static constructor forces the Delphi
 * System unit and BoldUtils to initialize, in that order, before calling the empty
 * InitRegionDefinitions.
 */
namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldRegionDefinitions
	{
		public const byte beRegionDefinitionClearing = 100;

		// Static initializer shim
		static BoldRegionDefinitions()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
			InitRegionDefinitions();
		}
		/// <summary>
		/// Static initializer
		/// </summary>
		public static void InitRegionDefinitions()
		{
		}
	}
}
