namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Represents an UML object class.
	/// </summary>
	/// <remarks>
	/// <para>Represents an UML Classifier of kind <c>Class</c>. The
	/// qualifier <c>IsActive</c> specifies whether instances of the
	/// (concurrent) class represent threads.
	/// </para>
	/// <para>Models the CORE (UML) <c>Class</c> metaclass, which in turn
	/// inherits from <c>Classifier</c >. The interface includes the qualifier
	/// <c>IsAssociationClass</c> that determines whether the class can be
	/// treated as a link by the framework when connecting associated objects.
	/// In UML certain kinds of links connects associated constituents of
	/// an association. These links are either instances of a (predefined)
	/// non-visual UML class, that cannot be connected directly to an
	/// association and is a convention to abstract links and associations in
	/// certain situations. Or they are instances of an association class
	/// that can be connected directly to an association. <c>IsAssociationClass</c>
	/// is true when an association class is represented by the object, and
	/// is considered a link.
	/// </para>
	/// <para>Categories: UML Information, UML-like Interfaces for Represented objects.</para>
	/// </remarks>
	public interface IClass: IClassifier
	{
		/// <summary>
		/// Typed as IEcoClass, which gives access to Persistent, Versioned and the other class
		/// extras.
		/// </summary>
		new IEcoClass EcoClass {get;}
		/// <summary>
		/// True when instances act as links between associated objects, as the remarks above
		/// describe.
		/// </summary>
		bool IsAssociationClass { get; }
	}
}
