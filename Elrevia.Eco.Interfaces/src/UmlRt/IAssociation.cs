using System;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Represents an UML Association relationship.
	/// </summary>
	/// <remarks>
	/// <para>Represents a special kind of UML <c>Classifier</c>
	/// of kind <c>Class</c>. Contrary to
	/// UML the base class is not a <c>Relationship</c> but
	/// <c>ModelElement</c>. Because of this, the interface inherits from
	/// the <c>IModelElement</c> interface which means that this interface
	/// does not really need to expose any declarations of its own.
	/// However, the interface include <c>Count</c> and an index
	/// operator by which the association ends can be accessed. </para>
	/// Categories: UML Information, UML-like Interfaces for Represented objects.
	/// </remarks>
	public interface IAssociation: IModelElement
	{
		/// <summary>
		/// Returns the association end indexed on position <c>index</c>.
		/// </summary>
		IAssociationEnd this[Int32 index] { get; }
		/// <summary>
		/// Returns the number of association ends within the association.
		/// </summary>
		Int32 Count { get; }
	}
}
