using System.Resources;

namespace Elrevia.Data.Common {

	/// <summary>
	/// Looks up the texts of this assembly by key; where the assembly ships no such resource the key itself is returned.
	/// </summary>
	internal sealed class RenverelResources {

		private static readonly ResourceManager resources = new ResourceManager("Elrevia.Data.Common", typeof(RenverelResources).Assembly);

		public static string GetString(string key) {
			try {
				return resources.GetString(key) ?? key;
			}
			catch (MissingManifestResourceException) {
				return key;
			}
		}
	}
}
