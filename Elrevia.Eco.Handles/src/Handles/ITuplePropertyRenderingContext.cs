using System;
using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Contains a set of services used by a Eco Tuple Property Rendering Element.
	/// </summary>
	/// <example>
	///   <code>RenderingContext = element.RenderingContext;</code>
	/// </example>
	public interface ITuplePropertyRenderingContext : IRenderingContext, IElementProvider
	{
		/// <summary>
		/// Handle when property is outdated/out of date
		/// </summary>
		void PropertyOutOfDate();
	}
}
