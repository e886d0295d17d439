namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A collection of IFeatures
	/// </summary>
	public interface IFeatureCollection
	{
		/// <summary>
		/// Searches the collection for a Feature with the specified name. Aliases 
		/// are taken into account. Returns null of not found.
		/// </summary>
		IFeature GetItemByName(string name);

		/// <summary>
		/// Gets the indexed Feature from the collection.
		/// </summary>
		IFeature this[int index] {get;}

		/// <summary>
		/// Gets the count of Features in the collection
		/// </summary>
		int Count {get;}
	}
}
