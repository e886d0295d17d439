using System;
using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Represents an UML Namespace element.
	/// </summary>
	/// <remarks>
	/// <para>Realizes a basic UML <c>Classifier</c>. It has the qualifier
	/// <c>SubTypes</c> that like <c>Supertypes</c> each returns the lists of types below
	/// and above this classifier within the inheritance graph. The
	/// <c>ClassifierType</c> qualifier is a type-safe enumeration that returns
	/// a fixed coarse-grained type, and is currently used primarily
	/// to determine build-in types. <c>Features</c> is a classifier
	/// collection of all structural features and residing operations of the type.
	/// A structural feature is either an association end or an attribute.
	/// </para> 
    /// <para>
	/// Categories: UML Information, UML-like Interfaces for Represented objects.
	/// </para>
	/// </remarks>
	public interface IClassifier : IModelElement
	{
		Type ObjectType { get; }
		IClassifierCollection SubTypes { get; }
		IClassifierCollection SuperTypes { get; }
		IFeatureCollection Features { get; }
		ClassifierType ClassifierType { get; }

		/// <summary>
		/// EcoClassifier provides the conformance, conversion and IsA checks that the UML-shaped
		/// members do not have.
		/// </summary>
		IEcoClassifier EcoClassifier { get; }
		ICollectionType CollectionType { get; }
	}

}
