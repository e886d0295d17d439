/*
 * Binds a variable name to an ElementHandle so that OCL expressions can refer to that handle's
 * element by name. The pair lives in an immutable VariableDefinition. Renaming or changing the
 * handle builds a new definition and tells the owning OclVariableCollection, which republishes the
 * change and renews its subscriptions.
 */
using System;
using System.ComponentModel;
using Elrevia.Eco.Services;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Handles
{
	[Serializable]
	[TypeConverter("Elrevia.Eco.Handles.Design.OclVariableConverter, Elrevia.Eco.Handles.Design")]
	public sealed class OclVariable
	{
		/// <summary>
		/// Adapts the name and handle to IExternalVariable. The element, the static type and the
		/// subscriptions all come from the handle, and each is null or does nothing when no handle
		/// is set.
		/// </summary>
		private sealed class VariableDefinition: IExternalVariable
		{
			IElement IExternalVariable.Element
			{
				get
				{
					if (elementHandle == null)
						return null;
					return elementHandle.Element;
				}
			}

			public IStaticContext StaticContext
			{
				get {return elementHandle;}
			}

			void IExternalVariable.Subscribe(Elrevia.Eco.Subscription.ISubscriber subscriber)
			{
				if (elementHandle != null)
					elementHandle.SubscribeToElement(subscriber);
			}

			Elrevia.Eco.UmlRt.IClassifier IExternalVariable.StaticUmlType
			{
				get
				{
					if (StaticContext == null)
						return null;
					return StaticContext.StaticUmlType; 
				}
			}

			public string Name{get{return variableName;}}

			private ElementHandle elementHandle;
			private string variableName;
			
			public VariableDefinition(string aVariableName, ElementHandle aHandle)
			{
				variableName = aVariableName;
				elementHandle = aHandle;
			}

			public ElementHandle ElementHandle{get{return elementHandle;}}
		}

		private VariableDefinition variableDefinition;

		private OclVariableCollection owner;

		/// <summary>
		/// True when the given handle is this variable's own handle, or when this variable's handle
		/// is a rooted handle whose root chain reaches the given one.
		/// </summary>
		internal bool LinksToHandle(ElementHandle handle)
		{
			bool result = this.ElementHandle != null && handle == this.ElementHandle;
			if (!result && this.ElementHandle is RootedHandle)
				result = (this.ElementHandle as RootedHandle).IsRootLinkedTo(handle);
			return result;
		}

		internal void SetOwner(OclVariableCollection value)
		{
			owner = value;
		}

		public OclVariable()
		{
			SetDefinition("", null);
		}

		public OclVariable(string variableName, ElementHandle elementHandle)
		{
			SetDefinition(variableName, elementHandle);
		}

		/// <summary>
		/// The copy shares the same definition object and starts without an owner.
		/// </summary>
		public OclVariable(OclVariable oclVariable)
		{
			variableDefinition = oclVariable.variableDefinition;
		}

		/// <summary>
		/// Owner is still null during construction, so the constructors never raise a change.
		/// </summary>
		private void SetDefinition(string variableName, ElementHandle elementHandle)
		{
			variableDefinition = new VariableDefinition(variableName, elementHandle);
			if (owner != null)
				owner.Changed();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal IExternalVariable Variable
		{
			get{ return variableDefinition;}
		}

		/// <summary>
		/// Shows the name and the handle's site name, such as "v1: rhRoot". When the handle is
		/// missing or has no site, it shows the localized not-connected text instead.
		/// </summary>
		public override string ToString()
		{
			if ((variableDefinition.ElementHandle != null) &&
				(variableDefinition.ElementHandle.Site != null))
			{
				return variableDefinition.Name + ": " + variableDefinition.ElementHandle.Site.Name;
			}
			else
			{
				return variableDefinition.Name + ": " + ResManager.GetString(this, "sNotConnected");
			}
		}

		[LocalizableCategory("sCategoryOCL")]
		[LocalizableDescription("sPropertyVariableName")]
		public string VariableName
		{
			get{return variableDefinition.Name;}
			set{SetDefinition(value, variableDefinition.ElementHandle);}
		}

		[LocalizableCategory("sCategoryConnections")]
		[LocalizableDescription("sPropertyElementHandle")]
		public ElementHandle ElementHandle
		{
			get{return variableDefinition.ElementHandle;}
			set{SetDefinition(variableDefinition.Name, value);}
		}
	}
}
