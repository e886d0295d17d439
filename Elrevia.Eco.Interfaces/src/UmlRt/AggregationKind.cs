using System;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Type-safe enumeration of different aggregation kinds.
	/// </summary>
	/// <remarks>
	/// <para>Type-safe enumeration of different aggregation kinds for
	/// associations. <list type="bullet">
	/// <item><description>
	/// None: the association role is not composite.
	/// </description></item>
	/// <item><description>
	/// Aggregate: the association role is a multi-object
	/// embedded within the containing object.
	/// </description></item>
	/// <item><description>
	/// Composite: the association roles is a single object
	/// embedded within the containing object.
	/// </description></item>
	/// </list></para>
	/// <para>Categories: UML Information, Type-safe Enumerations</para>
	/// </remarks>
	public enum AggregationKind 
	{ 
		/// <summary>
		/// The association role is not composite.
		/// </summary>
		None,
		/// <summary>
		/// The association role is a multi-object
		/// embedded within the containing object.
		/// </summary>
		Aggregate, 
		/// <summary>
		/// The association roles is a single object
		/// embedded within the containing object.
		/// </summary>
		Composite
	};
}
