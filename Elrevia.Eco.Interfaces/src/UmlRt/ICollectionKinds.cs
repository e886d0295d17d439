namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Gives access to the different kinds of a collection type.
	/// </summary>
	public interface ICollectionKinds
	{
		/// <summary>
		/// Each property gives one kind, namely plain collection, set, bag, sequence or ordered
		/// set.
		/// </summary>
		ICollectionType CollectionType { get; }
		ISetType SetType { get; }
		IBagType BagType { get; }
		ISequenceType SequenceType { get; }
		IOrderedSetType OrderedSetType { get; }
	}
}
