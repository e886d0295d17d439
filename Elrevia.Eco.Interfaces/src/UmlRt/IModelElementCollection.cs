namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A collection of ModelElements.
	/// </summary>
	public interface IModelElementCollection
	{
		/// <summary>
		/// Returns the ModelElement with the specified Name. Retruns null if not found.
		/// </summary>
        IModelElement GetItemByName(string name);

		/// <summary>
        /// Retrieves the indexed ModelElement from the collection.
		/// </summary>
        IModelElement this[int index] { get; }
		/// <summary>
		/// Returns the number of ModelElements in the collection
		/// </summary>
		int Count { get; }
	}
}
