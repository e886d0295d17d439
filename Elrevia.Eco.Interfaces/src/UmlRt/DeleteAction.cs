using System;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Type-safe enumeration of different delete actions.
	/// </summary>
	/// <remarks>
	/// <para>Type-safe enumeration of different delete actions with
	/// respect to a specific association. <list type="bullet">
	/// <item><description>
	/// Cascade: deleting this object should also delete objects along
	/// this association.
	/// </description></item>
	/// <item><description>
	/// Allow: deleting this object is allowed, and will not delete the objects
	/// along this association.
	/// </description></item>
	/// <item><description>
	/// Prohibit: this object cannot be deleted when any objects are
	/// connected along this association.
	/// </description></item>
	/// </list></para>
	/// Categories: UML Information, Type-safe Enumerations
	/// </remarks>
	public enum DeleteAction { 
		/// <summary>
		/// Deleting this object should also delete objects along
		/// this association.
		/// </summary>
		Cascade, 
		/// <summary>
		/// Deleting this object is allowed, and will not delete the objects
		/// along this association.
		/// </summary>		
		Allow, 
		/// <summary>
		/// This object cannot be deleted when any objects are
		/// connected along this association.
		/// </summary>		
		Prohibit };
}
