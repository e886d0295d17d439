using System;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Type-safe enumeration of collection kinds.
	/// </summary>
	/// <remarks>
	/// <para>Type-safe enumeration of collection kinds.
	/// <list type="bullet">
	/// <item><description>
	/// Collections, Bag, Set, Sequence, OrderedSet
	/// </description></item>
	/// </list></para>
	/// <para>Categories: UML Information, Type-safe Enumerations</para>
	/// </remarks>
	public enum CollectionTypeKind {
		/// <summary>
		/// Collection type.
		/// </summary>
		Collection,
		/// <summary>
		/// Bag type.
		/// </summary>
		Bag,
		/// <summary>
		/// Set type.
		/// </summary>
		Set,
		/// <summary>
		/// Sequence type.
		/// </summary>
		Sequence,
		/// <summary>
		/// Ordered set type.
		/// </summary>
		OrderedSet
	};
}
