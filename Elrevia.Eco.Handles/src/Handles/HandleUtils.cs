using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Provides some common functions used by the RenderedList.
	/// </summary>
	public abstract class HandleUtils 
	{
		private HandleUtils()
		    {}

		/// <summary>
		/// For a collection type this returns its element type; any other classifier, including
		/// null, is returned unchanged.
		/// </summary>
		public static IClassifier ItemType(IClassifier classifier) 
		    {
			ICollectionType ct = classifier as ICollectionType;
			if (ct != null) 
			{
				return ct.ElementType;
			}
			return classifier;
		}
	}
}
