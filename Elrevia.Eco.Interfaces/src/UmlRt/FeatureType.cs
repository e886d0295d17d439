using System;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Type-safe enumeration of feature types.
	/// </summary>
	/// <remarks>
	/// <para>Type-safe enumeration of feature types.
	/// <list type="bullet">
	/// <item><description>
	/// Attribute: an attribute.
	/// </description></item>
	/// <item><description>
	/// AssociationEnd: an association end.
	/// </description></item>
	/// <item><description>
	/// Operation: an operation.
	/// </description></item>
	/// </list></para>
	/// <para>Categories: UML Information, Type-safe Enumerations</para>
	/// </remarks>
	public enum FeatureType 
	{
		/// <summary>
		/// An attribute.
		/// </summary>
		Attribute, 
		/// <summary>
		/// An association end.
		/// </summary>
		AssociationEnd, 
		/// <summary>
		/// An operation.
		/// </summary>
		Operation };
}
