using System;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Collection interface for IConstraints objects.
	/// <para>Categories: UML Information, UML-like Interfaces for Represented objects.</para>
    /// </summary>
    /// <remarks>
	/// <para>Collection interface for constraint objects. Classes may contain
	/// constraint. UML 1.3 has explicit language support for constraints,
	/// they are reified and can be owned by classes. Constraints may also
	/// be owned by operations. These constraints are called pre or post
	/// conditions. UML does not give much weight to constraints, but they still
	/// are given the status of language constructs.</para>
	/// <para>Categories: UML Information, UML-like Interfaces for Represented objects.</para>
    /// </remarks>
	public interface IConstraintCollection
	{
		/// <summary>
		/// Constraints can be reached by name or by position.
		/// </summary>
		IConstraint GetItemByName(String name);
		IConstraint this[Int32 index] { get; }
		Int32 Count { get; }
	}
}
