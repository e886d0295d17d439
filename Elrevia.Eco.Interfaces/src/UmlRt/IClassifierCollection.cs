using System;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Collection interface for IClassifier objects.
	/// </summary>
	/// <remarks>
	/// <para>Collection interface for classifer objects. Classifiers are
	/// related in the model in various ways. These relations
    /// are normally represented in the framework through collections
    /// of classifiers.</para>
	/// <para>Categories: UML Information, UML-like Interfaces for Represented objects.</para>
    /// </remarks>
	public interface IClassifierCollection
	{
		/// <summary>
		/// Items can be reached by name or by position.
		/// </summary>
		IClassifier GetItemByName(String name);
		IClassifier this[Int32 index] { get; }
		Int32 Count { get; }
	}
}
