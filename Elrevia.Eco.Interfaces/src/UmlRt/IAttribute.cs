using System;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Represents an UML Attribute.
	/// </summary>
	/// <remarks>
	/// <para>Represents an UML <c>StructuralFeature</c> with the
	/// qualifier <c>FeatureType.Attribute</c>, or expressed differently,
	/// the feature pertains to an attribute. In fact it is a type of
	/// classifier that makes up a class. Features are used to
	/// make particular assertions about attributes of objects made from
	/// the class. <c>IAttribute</c> implements the UML <c>StructuralFeature</c>
	/// exposed by the interface of the same name. </para>
	/// Categories: UML Information, UML-like Interfaces for Represented objects.
	/// </remarks>
	public interface IAttribute: IStructuralFeature
	{
		/// <summary>
		/// Returns an expression that represents the initial value of this attribute.
		/// </summary>
		IExpression InitialValue { get; }

		/// <summary>
		/// EcoAttribute carries the framework extras for this attribute, namely AllowNull, Length
		/// and InitialValueAsObject.
		/// </summary>
		IEcoAttribute EcoAttribute { get; }
	}
}
