namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A collection of TaggedValues
	/// </summary>
	public interface ITaggedValueCollection
	{
		/// <summary>
		/// Returns the TaggedValue with the specified tag. Returns null if not found.
		/// </summary>
        ITaggedValue GetItemByTag(string tag);

		/// <summary>
        /// Retrieves the indexed TaggedValue from the collection.
		/// </summary>
        ITaggedValue this[int index] { get; }

		/// <summary>
		/// Returns the number of TaggedValues currently in the collection
		/// </summary>
		int Count { get; }
	}
}
