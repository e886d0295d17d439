using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.WinForm
{
	/// <summary>
	/// Extends list controls with an EcoDragSource property. Dragging with the left button from
	/// such a control drags the element of the row the mouse went down on, wrapped in a
	/// DraggedElement.
	/// </summary>
	[
	ProvideProperty("EcoDragSource", typeof(Control)),
	ToolboxItem(true),
	ToolboxItemFilter("System.Windows.Forms")
	]
	public class EcoDragDropExtender : Component, IExtenderProvider
	{
		private Hashtable dragSources = new Hashtable();
		private Rectangle dragStartBox = Rectangle.Empty;
		private int pressedIndex = -1;

		public EcoDragDropExtender()
		{
		}

		bool IExtenderProvider.CanExtend(object target)
		{
			return target is Control && target.GetType().GetProperty(EcoWinFormHelper.PropertyNameDataSource) != null;
		}

		[DefaultValue(false)]
		public bool GetEcoDragSource(Control control)
		{
			return dragSources[control] != null;
		}

		public void SetEcoDragSource(Control control, bool value)
		{
			if (value == GetEcoDragSource(control))
				return;
			if (value)
			{
				dragSources[control] = true;
				control.MouseDown += new MouseEventHandler(OnMouseDown);
				control.MouseMove += new MouseEventHandler(OnMouseMove);
			}
			else
			{
				dragSources.Remove(control);
				control.MouseDown -= new MouseEventHandler(OnMouseDown);
				control.MouseMove -= new MouseEventHandler(OnMouseMove);
			}
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			// The drag starts once the mouse leaves this box with the button held.
			Size dragSize = SystemInformation.DragSize;
			dragStartBox = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
			if (sender is ListBox)
				pressedIndex = ((ListBox)sender).IndexFromPoint(e.X, e.Y);
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == 0 || dragStartBox == Rectangle.Empty || dragStartBox.Contains(e.X, e.Y))
				return;
			dragStartBox = Rectangle.Empty;
			// A grid has made the pressed row the current one by now; a list box does so only on
			// click, so its row is the one under the press point.
			IElement element = EcoWinFormHelper.GetCurrentElementInList((Control)sender);
			IElementCollection list = EcoWinFormHelper.GetElementCollectionFromDataSource(sender);
			if (sender is ListBox && list != null)
				element = pressedIndex >= 0 && pressedIndex < list.Count ? list[pressedIndex] : null;
			if (element != null)
				((Control)sender).DoDragDrop(new DraggedElement(element), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
		}
	}
}
