/*
 * Root handle whose element is a variable created by IVariableFactoryService for the classifier
 * named in StaticValueTypeName.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using Elrevia.Eco.Services;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	[ToolboxBitmap(typeof(VariableHandle), "Elrevia.Eco.Handles.VariableHandle.bmp")]
	public sealed class VariableHandle : RootHandle
	{
		/// <summary>
		/// The element is cleared when there is no factory, as while the handle is inactive, or
		/// when the type cannot be resolved. An existing variable of the same type is kept, and a
		/// new one is created only when the type changes.
		/// </summary>
		private void EnsureVariable()
		{
			IVariableFactoryService lFactoryService = (IVariableFactoryService)this.GetEcoService(typeof(IVariableFactoryService));
			IClassifier lStaticUmlType = this.GetStaticUmlType();
			if (lFactoryService == null || lStaticUmlType == null)
			{
				this.InternalElement = null;
				return;
			}

			if (this.InternalElement == null 
				|| ! ((IVariable)this.InternalElement).StaticUmlType.IsSame(lStaticUmlType))
			{
				this.InternalElement = lFactoryService.CreateVariable(lStaticUmlType);
			}
		}

		/// <summary>
		/// The variable is adjusted before the base class notifies, so listeners see the element
		/// for the new type.
		/// </summary>
		protected override void StaticContextChanged()
		{
			this.EnsureVariable();
			base.StaticContextChanged ();
		}

		protected override void EnsureInternalElement()
		{
			this.EnsureVariable();
		}

		protected override void ActiveChanged()
		{
			if (this.Active)
				this.EnsureVariable();
			else
				this.InternalElement = null;
			base.ActiveChanged();
		}

		public VariableHandle()
			:base()
		{
	
		}
	}
}
