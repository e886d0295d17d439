/*
 * A plain row whose behaviour comes entirely from the base rendered-tuple class.
 */
using Elrevia.Eco.ObjectRepresentation;
namespace Elrevia.Eco.Handles
{
	public sealed class RenderedTuple : AbstractRenderedTuple
	{
		public RenderedTuple(IElement element, ITupleRenderingContext owner) : base(element, owner)
		{
		}
	}
}
