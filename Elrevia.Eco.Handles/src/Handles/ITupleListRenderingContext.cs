using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Contains the services used by a rendered list: the tuple rendering services and the element
	/// (a list) that is rendered, with subscription to its changes.
	/// </summary>
	public interface ITupleListRenderingContext : ITupleRenderingContext, ISubscribableElementProvider
	{
	}
}
