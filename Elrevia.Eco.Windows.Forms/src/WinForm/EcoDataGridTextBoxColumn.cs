/*
 * Caps this column's editing text box length each time its property descriptor is set, using a
 * limit computed for the grid's data source when that source is an ElementHandle.
 */
using Elrevia.Eco.Handles;
using System.ComponentModel;

namespace Elrevia.Eco.WinForm
{
	public class EcoDataGridTextBoxColumn : System.Windows.Forms.DataGridTextBoxColumn
	{
		public override PropertyDescriptor PropertyDescriptor
		{
			set
			{
				base.PropertyDescriptor = value;
				SetMaxLength();
			}
		}

		private void SetMaxLength()
		{
			ElementHandle elementHandle = null;
			// Either link may still be null when the descriptor is assigned.
			if (this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null)
			{
				elementHandle = this.DataGridTableStyle.DataGrid.DataSource as ElementHandle;
			}
			if (elementHandle != null)
			{
				// A descriptor of another type reaches GetMaxLength as null.
				this.TextBox.MaxLength = MaxLengthSupportFunctions.GetMaxLength(this.PropertyDescriptor as RenderedTuplePropertyDescriptor, elementHandle, this.TextBox.MaxLength);
			}
		}
	}
}
