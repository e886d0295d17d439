namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Represents a role within an association.
	/// </summary>
	/// <remarks>
	/// <para>Represents an UML association end. This is the tricky
	/// member of the association <c>Classifier</c>. It has the same
	/// UML <c>Operation</c> as all other structural features,
	/// and is treated like such by the <c>IClassifier.Features</c>
	/// hence declared under the same type. However, even though an
	/// association end seems to have all the properties of a typed
	/// single element (not a collection) it must pertain something
	/// of the collection as well. This is because an association
	/// may be navigable in either, or both, directions along the
	/// association itself. An association end may actually be
	/// seen as a role betwen classes within an association, or as an
	/// object collection. In the Cross-Platform and Code Frameworks
	/// association ends are represented by collection objects.</para>
	/// Categories: UML Information, UML-like Interfaces for Represented objects.
	/// </remarks>
	public interface IAssociationEnd: IStructuralFeature
	{
		/// <summary>
		/// IsNavigable tells whether this end can be traversed, since the remarks say an
		/// association may be navigable in either direction.
		/// </summary>
		bool IsNavigable { get; }
		OrderingKind Ordering { get; }
		AggregationKind Aggregation { get; }
		IAssociationEnd OppositeEnd { get; }
		IQualifierCollection Qualifiers { get; }
		/// <summary>
		/// AssociationEndKind separates normal ends from ends to link objects and inner links.
		/// </summary>
		AssociationEndKind AssociationEndKind { get; }

		/// <summary>
		/// EcoAssociationEnd exposes the extra properties such as DeleteAction and
		/// DefaultRegionMode.
		/// </summary>
		IEcoAssociationEnd EcoAssociationEnd { get; }
	}
}
