using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Contains a set of services used by a Eco Rendering Element.
	/// </summary>
	/// <example>
	///   <code>RenderingContext = element.RenderingContext;</code>
	/// </example>
	public interface IRenderingContext
	{
		/// <summary>
		/// Access to an instance of IEcoServiceProvider, which contains various useful services.
		/// </summary>
		IEcoServiceProvider ServiceProvider { get; }
	}
}
