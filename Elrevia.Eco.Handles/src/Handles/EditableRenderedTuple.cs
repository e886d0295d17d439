using System.ComponentModel;
using Elrevia.Eco.ObjectRepresentation;
namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Row for editable lists; cancelling an edit deletes the object behind it, undoing an add.
	/// </summary>
	public sealed class EditableRenderedTuple : AbstractRenderedTuple, System.ComponentModel.IEditableObject
	{
		#region IEditableObject Members

		void IEditableObject.BeginEdit()
		{
		}

		void IEditableObject.EndEdit()
		{
		}

		void IEditableObject.CancelEdit()
		{
			IObject o = Element as IObject;
			if(o != null)
				o.Delete();
		}
		#endregion

		public EditableRenderedTuple(IElement element, ITupleRenderingContext owner) : base(element, owner)
		{
		}
	}
}
