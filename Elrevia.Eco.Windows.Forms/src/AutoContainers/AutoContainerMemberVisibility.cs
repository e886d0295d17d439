using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.AutoContainers
{
	/// <summary>
	/// Enumeration used by AutoContainerArgs. 
	/// </summary>
	public enum AutoContainerMemberVisibility
	{
		/// <summary>
		/// Set if all members should be displayed
		/// </summary>
		AllMembers,
		/// <summary>
		/// Set if only protected or higher members should be displayed.
		/// This will exclude private members.
		/// </summary>
		ProtectedOrHigher,
		/// <summary>
		/// Set if only public members should be displayed.
		/// </summary>
		PublicOnly
	}
}
