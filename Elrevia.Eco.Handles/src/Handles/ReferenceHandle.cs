/*
 * Root handle whose element is set directly from code through SetElement.
 */
using System.ComponentModel;
using System.Drawing;
using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Handles
{
	[ToolboxBitmap(typeof(ReferenceHandle), "Elrevia.Eco.Handles.ReferenceHandle.bmp")]
	[ToolboxItem(true)]
	public sealed class ReferenceHandle : RootHandle
	{
		public void SetElement(IElement value)
		{
			// A different value, or any value while the handle is empty, is stored and announced
			// with ElementChanged. Passing the current non-null element again does nothing.
			if (InternalElement == null || InternalElement != value)
			{
				InternalElement = value;
				ElementChanged();
			}
		}

		public ReferenceHandle()
			:base()
		{
	
		}
	}
}
