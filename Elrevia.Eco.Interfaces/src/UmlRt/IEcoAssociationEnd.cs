namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Represents an UML EcoAssociationEnd property.
	/// </summary>
	/// <remarks>
	/// <para>
	/// </para>
	/// <para>Categories: UML Information, UML-like Interfaces for Represented objects.</para>
	/// </remarks>
	public interface IEcoAssociationEnd: IEcoStructuralFeature
	{
		IClass Class_ {get;}
		IClass AssociationClass { get; }
		/// <summary>
		/// The three association-class ends describe how this end connects through an association
		/// class.
		/// </summary>
		IAssociationEnd AssociationClassEndPointingHere { get; }
		IAssociationEnd AssociationClassEndPointingAway { get; }
		IAssociationEnd EndPointingToAssociationClass { get; }
		/// <summary>
		/// DeleteAction governs what happens when this object is deleted while others are linked
		/// along the association.
		/// </summary>
		DeleteAction DeleteAction { get; }
		AssociationEndDefaultRegionMode DefaultRegionMode { get; }
		IAssociationEnd MainAssociationEnd { get; }
	}
}
