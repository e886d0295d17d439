namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A collection of Stereotype objects
	/// </summary>
	public interface IStereotypeCollection
	{
		/// <summary>
		/// Returns the IStereotype with the specified name or null
		/// </summary>
        IStereotype GetItemByName(string name);

		/// <summary>
        /// Retrieves the indexed IStereotype from the collection.
		/// </summary>
        IStereotype this[int index] { get; }

		/// <summary>
		/// returns the number of IStereotypes in the collection
		/// </summary>
		int Count { get; }
	}
}
