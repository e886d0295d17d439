/*
 * Holds public static help symbol strings, each built once at type initialization by prepending a
 * shared prefix to a fixed number string.
 */
namespace Elrevia.Eco.Support
{
	/// <summary>
	/// Symbol names used by Eco help system.
	/// </summary>
	public sealed class HelpHelpers
	{
		/// <summary>
		/// Must stay declared above the symbols, because static initializers run in textual order
		/// and symbols listed earlier would be built before the prefix is assigned.
		/// </summary>
		static string HelpALinkPrefix = "";

		public static string hcOCLEditor 					               = HelpHelpers.HelpALinkPrefix + "13331";
		public static string hcEcoSpaceDesignerForm 			       = HelpHelpers.HelpALinkPrefix + "13332";
		public static string hcEcoPackageSelector 			         = HelpHelpers.HelpALinkPrefix + "13333";
		public static string hcEcoDbEvolutionForm			           = HelpHelpers.HelpALinkPrefix + "13335";
		public static string hcEcoConfigureCleanPSForm           = HelpHelpers.HelpALinkPrefix + "13336";


    private HelpHelpers(){;}
	}
}
