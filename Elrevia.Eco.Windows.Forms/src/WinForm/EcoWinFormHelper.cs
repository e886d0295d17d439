/*
 * Static helpers for controls bound to ECO handles. For drag-and-drop, an IElement is wrapped in
 * DraggedElement, so drop targets can test for that type and unwrap it. Other helpers read a
 * control's DataSource and ReadOnly properties by reflection to reach its element collection,
 * current position and read-only state. ConnectedEcoSpace climbs a chain of handles to the
 * EcoSpace it belongs to.
 */
using System.Windows.Forms;
using System.Reflection;
using Elrevia.Eco.Handles;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.Persistence;

namespace Elrevia.Eco.WinForm
{
	/// <summary>
	/// The type of this wrapper is the drag data format that ContainsDroppable and
	/// GetDroppedElement look for.
	/// </summary>
	public sealed class DraggedElement
	{
		private readonly IElement m_Element;
		public DraggedElement(IElement element)
		{
			m_Element = element;
		}
		public IElement Element
		{
			get
			{
				return m_Element;
			}
		}
	}

	public sealed class EcoWinFormHelper
	{
		public const string PropertyNameDataSource = "DataSource";
		public const string PropertyNameReadOnly = "ReadOnly";

		private EcoWinFormHelper()
		{}

		public static bool ContainsDroppable(DragEventArgs e)
		{
			return (e.Data.GetDataPresent(typeof(DraggedElement)));
		}

		public static IElement GetDroppedElement(DragEventArgs e)
		{
			DraggedElement dragged = (DraggedElement) e.Data.GetData(typeof(DraggedElement));
			return dragged.Element;
		}

		public static int GetCurrentIndex(Control control)
		{
			// Reads DataSource by name and falls back to the first data binding's source when it
			// is null. That object is the key into the control's BindingContext.
			PropertyInfo dataSourceProperty = ((object)control).GetType().GetProperty(PropertyNameDataSource);      
			object handle = dataSourceProperty.GetValue(control, null); 

			if (handle == null && control.DataBindings.Count > 0)
			{
				handle = control.DataBindings[0].DataSource;
			}
			return control.BindingContext[handle].Position;
		}

		public static IElement GetCurrentElementInList(Control control)
		{
			// Returns null when there is no collection or no current row (position below 0);
			// otherwise returns the element at the cursor, e.g. position 2 gives list[2].
			IElementCollection list = GetElementCollectionFromDataSource(control);
			if (list != null)
			{
				int pos = GetCurrentIndex(control);
				if (pos<0)
					return null;
				else
					return list[pos];
			}
			else
				return null;
		}

		public static IElementCollection GetElementCollectionFromDataSource(object sender)
		{
			// Stays null unless the sender has a DataSource property holding an ElementHandle
			// whose element is set; that element is then viewed as a collection.
			PropertyInfo dataSourceProperty = sender.GetType().GetProperty(PropertyNameDataSource);      
			IElementCollection list = null;
			if (dataSourceProperty != null) 
			{
				object dataSource = dataSourceProperty.GetValue(sender,null); 
				if (dataSource is ElementHandle) 
				{
					IElement dataSourceElement = ((ElementHandle)dataSource).Element;
					if (dataSourceElement != null)
						list = dataSourceElement.GetAsCollection();
				}
			}
			return list;
		}

		public static bool GetIsReadOnly(object sender)
		{
			// Stays false unless a ReadOnly property exists and holds the bool true.
			bool retval = false;
			PropertyInfo readonlyProperty = sender.GetType().GetProperty(PropertyNameReadOnly);      
			if (readonlyProperty != null) 
			{
				object readOnly = readonlyProperty.GetValue(sender,null); 
				if (readOnly is bool) 
				{
					retval = (bool)readOnly;
				}
			}
			return retval;
		}

		internal static EcoSpace ConnectedEcoSpace(ElementHandle elementHandle) 
		{
			// Rooted handles recurse to their RootHandle until a RootHandle gives its EcoSpace;
			// any other handle type, and null, yields null.
			if (elementHandle is RootedHandle) 
				return ConnectedEcoSpace(((RootedHandle)elementHandle).RootHandle);
			else 
			{
				if (elementHandle is RootHandle) 
					return ((RootHandle)elementHandle).EcoSpace;
				else 
					return null;
			}
		}
	}
}
