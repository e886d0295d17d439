namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A collection of IStructuralFeatures.
	/// </summary>
	public interface IStructuralFeatureCollection
	{
		/// <summary>
		/// Searches the collection for a StructuralFeature with the specified name. Aliases 
		/// are taken into account. Returns null if not found.
		/// </summary>
		IStructuralFeature GetItemByName(string name);
		/// <summary>
		/// Indexes run from zero to Count minus one; unlike GetItemByName, no alias lookup is done
		/// here.
		/// </summary>
		IStructuralFeature this[int index]{get;}
		int Count{get;}
	}
}
