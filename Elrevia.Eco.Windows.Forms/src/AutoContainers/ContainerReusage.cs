using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Handles;

namespace Elrevia.Eco.AutoContainers
{
	/// <summary>
	/// Enumeration that describes what kind of object reusage there are.
	/// As a consequense different caching is performed.
	/// </summary>
	public enum ContainerReusage
	{
		/// <summary>
		/// No reuseage. A new container for each element is created.
		/// </summary>
		NeverReuse,
		/// <summary>
		/// Containers are stored and reused with respect to the class of the
		/// element
		/// </summary>
		ReuseForClass,
		/// <summary>
		/// Containers are instantiated and registered with a reference to one
		/// element. Will use
		/// much more storage.
		/// </summary>
		ReuseForElement
	}
}
