namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Represents a collection type.
	/// </summary>
	public interface ICollectionType : IDataType, IClassifier
	{
		IClassifier ElementType { get; }
		/// <summary>
		/// Kind tells which CollectionTypeKind this is, and CollectionKinds reaches the other
		/// kinds.
		/// </summary>
		CollectionTypeKind Kind { get; }
		ICollectionKinds CollectionKinds { get; }
	}
}
