/*
 * Event data carrying the IElement passed to the constructor, which cannot be replaced afterwards.
 */
using System;

namespace Elrevia.Eco.ObjectRepresentation
{
	public class ElementChangedEventArgs : EventArgs
	{
		private IElement element;
		public IElement Element
		{
			get { return element; }
		}

		public ElementChangedEventArgs(IElement element)
		{
			this.element = element;
		}
	}
}
