using System.ComponentModel;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Row for editable lists; cancelling an edit of a new object deletes it, undoing an add. A
	/// stored object stays.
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
			if(o != null && ((IStateService)o.ServiceProvider.GetEcoService(typeof(IStateService))).IsNew(o))
				o.Delete();
		}
		#endregion

		public EditableRenderedTuple(IElement element, ITupleRenderingContext owner) : base(element, owner)
		{
		}
	}
}
