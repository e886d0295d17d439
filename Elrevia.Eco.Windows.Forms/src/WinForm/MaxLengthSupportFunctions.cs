/*
 * Caps text input at the length declared on the model attribute behind each bound column.
 * GetMaxLength resolves a column's OCL expression against the handle's element type. It returns
 * the attribute's length when that is positive, and the caller's default otherwise. The
 * SetMaxLength overloads apply this to a text box through its Text binding, or to every text
 * column of a grid. UpdateMaxLengths walks a form's control tree and calls them.
 */
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Services;
using Elrevia.Eco.Handles;
using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.WinForm
{
	public class MaxLengthSupportFunctions
	{
		public static int GetMaxLength(RenderedTuplePropertyDescriptor prop, ElementHandle handle, int def) 
		{
			// Event-derived columns and descriptors that are not rendered tuple descriptors keep
			// the default.
			if (prop != null && !prop.IsEventDerived) 
			{
				IOclService ocl = ((IEcoServiceProvider)handle).GetEcoService(typeof(IOclService)) as IOclService;
				IClassifier staticType = ((IStaticContext)handle).StaticUmlType;
				// For a list handle, each element is the expression's context, so the element type
				// replaces the collection type.
				if (staticType is ICollectionType)
					staticType = (staticType as ICollectionType).ElementType;
				// The handle's OCL variables, when present, are passed along so that expressions
				// referring to them still resolve.
				OclVariableCollection ext = handle.Variables == null ? null : handle.Variables.OclVariableCollection;
				IStructuralFeature sf = ocl.ExpressionModelInfo(prop.Expression,staticType,false,ext);
				if (sf is IAttribute) 
				{
					int len = (sf as IAttribute).EcoAttribute.Length; 
					// A length of 0 or less declares no limit, so the default is returned; a
					// length of 50 caps input at 50.
					if (len>0) 
						return len;
				}
			}
			return def;
		}

		public static void SetMaxLength(TextBox textBox) 
		{
			// Only a Text binding to an ElementHandle is handled. The bound field name finds the
			// handle's property descriptor, and the box's current MaxLength is the fallback.
			Binding binding = textBox.DataBindings["Text"];
			if (binding != null && binding.DataSource is ElementHandle) 
			{
				ElementHandle source = binding.DataSource as ElementHandle;
				PropertyDescriptorCollection col = ((ITypedList)source).GetItemProperties(null);
				RenderedTuplePropertyDescriptor prop = col.Find(binding.BindingMemberInfo.BindingField, true) as RenderedTuplePropertyDescriptor;
				textBox.MaxLength = GetMaxLength(prop,source,textBox.MaxLength);
			}
		}

    /// <summary>
    /// Helper method
    /// </summary>
		public static void SetMaxLength(DataGridColumnStyle columnStyle, ElementHandle handle) 
		{
			// Only text-box columns backed by a rendered tuple descriptor are capped.
			if (columnStyle is DataGridTextBoxColumn && columnStyle.PropertyDescriptor is RenderedTuplePropertyDescriptor) 
			{
				RenderedTuplePropertyDescriptor descriptor = columnStyle.PropertyDescriptor as RenderedTuplePropertyDescriptor;
				DataGridTextBoxColumn tbColumn = columnStyle as DataGridTextBoxColumn;
				tbColumn.TextBox.MaxLength = GetMaxLength(descriptor,handle,tbColumn.TextBox.MaxLength);
			}
		}

		public static void SetMaxLength(DataGrid datagrid) 
		{
			if (datagrid.DataSource is ElementHandle) 
			{
				ElementHandle source = datagrid.DataSource as ElementHandle;
				// Adds a default table style when the grid has none, then caps each column of each
				// style against the grid's handle.
				if (datagrid.TableStyles.Count==0)
					datagrid.TableStyles.Add(new DataGridTableStyle());
				foreach (DataGridTableStyle tableStyle in datagrid.TableStyles) 
				{
					foreach(DataGridColumnStyle columnStyle in tableStyle.GridColumnStyles) 
					{
						SetMaxLength(columnStyle,source);
					}
				}
			}
		}

		public static void UpdateMaxLengths(ICollection controls) 
    {
      foreach (Control control in controls) 
      {
        if (control is TextBox) 
        {
          MaxLengthSupportFunctions.SetMaxLength(control as TextBox);
        }
        if (control is DataGrid) 
        {
          MaxLengthSupportFunctions.SetMaxLength(control as DataGrid);
        }
        // Recurses into each control's children, so text boxes nested inside containers are
        // reached too.
        UpdateMaxLengths(control.Controls);
      }
    }

    public static void UpdateMaxLengths(Form form) 
    {
      UpdateMaxLengths(form.Controls);
    }    
	}
}
