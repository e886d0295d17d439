/*
 * Designer component that wraps one OclVariableCollection so it can be edited and serialized as
 * content.
 */
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;

namespace Elrevia.Eco.Handles
{
	[ToolboxBitmap(typeof(OclVariables), "Elrevia.Eco.Handles.OclVariables.bmp")]
	public sealed class OclVariables : System.ComponentModel.Component
	{
		public OclVariables()
		{
			
		}

		/// <summary>
		/// True if any variable links to the handle, directly or through its root chain. Once one
		/// matches, the || stops calling LinksToHandle on the remaining variables.
		/// </summary>
		internal bool LinksToHandle(ElementHandle handle)
		{
			bool result = false;
			for (int i = 0; i < oclVariableCollection.Count; i++)
			{
				result = result || oclVariableCollection[i].LinksToHandle(handle);
			}

			return result;
		}

		private OclVariableCollection oclVariableCollection = new OclVariableCollection();

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizableCategory("sCategoryOCL")]
		[Editor("CollectionEditor", "UITypeEditor")]
		[LocalizableDescription("sPropertyOclVariableCollection")]
		public OclVariableCollection OclVariableCollection
		{
			get
			{
				return oclVariableCollection;
			}
		}
	}
}
