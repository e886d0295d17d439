using System;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Type-safe enumeration of fixed classifier types.
	/// </summary>
	/// <remarks>
	/// <para>Type-safe enumeration of fixed classifier types.
	/// <list type="bullet">
	/// <item><description>
	/// Class: this class is a normal class, and cannot
	/// be cast to more specialized classifiers.
	/// </description></item>
	/// <item><description>
	/// Collection: collection type.
	/// </description></item>
	/// <item><description>
	/// Primitive: primitive type.
	/// </description></item>
	/// <item><description>
	/// Enumeration: enumeration type
	/// </description></item>
	/// <item><description>
	/// Tuple: tuple class.
	/// </description></item>
	/// </list>
	/// In the Code Framework, the supported type systems are Definable
	/// and Fixed. However, these two are derived from a more fundamental
	/// type system. This type system is what we called fixed.
	/// </para>
	/// <para>Categories: UML Information, Type-safe Enumerations</para>
	/// </remarks>
	public enum ClassifierType {
		/// <summary>
		/// This class is a normal class, and cannot
		/// be cast to more specialized classifiers.
		/// </summary>
		Class,
		/// <summary>
		/// Collection type.
		/// </summary>
		Collection, 
		/// <summary>
		/// Primitive type.
		/// </summary>
		Primitive, 
		/// <summary>
		/// Enumeration type.
		/// </summary>
		Enumeration,
		/// <summary>
		/// Tuple class
		/// </summary>
		Tuple };
}
