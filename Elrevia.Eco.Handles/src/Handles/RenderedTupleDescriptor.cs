/*
 * Collects the column descriptors for one kind of row and raises DescriptorsChanged for each
 * descriptor it adds or removes. SetupProperties rebuilds the set: it clears it, adds a descriptor
 * per configured column, then optionally adds default ones for the static type's attributes,
 * navigable association ends and external id. It also carries the DeriveValue and
 * ReverseDeriveValue events. Event-derived descriptors call them through ExecuteDeriveValue and
 * ExecuteReverseDeriveValue after checking the IsDeriveValueAssigned flags.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Elrevia.Eco.Support;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Support.Deriver;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Handles
{
	public sealed class RenderedTupleDescriptor : PropertyDescriptorCollection
	{
		private readonly IStaticContext m_StaticContext;

		private DescriptorFactory m_DescriptorFactory = null;
		public DescriptorFactory DescriptorFactory
		{ get { return m_DescriptorFactory; } }

		public IStaticContext StaticContext
		{get{return m_StaticContext;}}
		public RenderedTupleDescriptor(IStaticContext staticContext) : base(null)
		{
			m_StaticContext = staticContext;
		}


		public event DeriveEventHandler DeriveValue;
		public event ReverseDeriveEventHandler ReverseDeriveValue;
		public event SignalListChangedHandler DescriptorsChanged;

		public bool IsDeriveValueAssigned
		{get{return DeriveValue != null;}}

		public bool IsReverceDeriveValueAssigned
		{get{return ReverseDeriveValue != null;}}

		/// <summary>
		/// Raises the event without a null check; callers test IsDeriveValueAssigned first.
		/// </summary>
		internal void ExecuteDeriveValue(DeriveEventArgs e)
		{
			DeriveValue(this, e);
		}

		internal void ExecuteReverseDeriveValue(ReverseDeriveEventArgs e)
		{
			ReverseDeriveValue(this, e);
		}

		private bool NonExistingPropDesc(string aName)
		{
			foreach (RenderedTuplePropertyDescriptor rtpd in this)
			{
				// Names match case-insensitively, so an attribute named name is skipped when a
				// column Name already exists.
				if(rtpd.Name.ToLower() == aName.ToLower())
					return false;
			}
			return true;
		}

		/// <summary>
		/// True when any descriptor is writable; an empty set gives false.
		/// </summary>
		public bool HasEditableProperty
		{
			get 
			{
				foreach (RenderedTuplePropertyDescriptor rtpd in this)
				{
					if (!rtpd.IsReadOnly)
						return true;
				}
				return false;
			}
		}

		private void AddDescriptor(RenderedTuplePropertyDescriptor rtpd, bool designMode)
		{
			// In design mode, nested and array-typed descriptors are left out of the set and raise
			// no event.
			if(designMode && (rtpd.IsNested || rtpd.PropertyType.IsArray))
				return;

			Add(rtpd);

			if(DescriptorsChanged != null)
				DescriptorsChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.PropertyDescriptorAdded, rtpd));
		}

		internal void SetupProperties(ColumnCollection columns, bool addDefaultProperties, bool addDefaultNestings, bool addExternalId, DescriptorFactory descriptorFacory, bool designMode)
		{
			m_DescriptorFactory = descriptorFacory;

			//first remove all columns
			while(Count > 0)
			{
				// Removing from the end fires one PropertyDescriptorDeleted per old descriptor, in
				// reverse order.
				RenderedTuplePropertyDescriptor pd = this[Count-1] as RenderedTuplePropertyDescriptor;
				RemoveAt(Count-1);
				if(DescriptorsChanged != null)
					DescriptorsChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.PropertyDescriptorDeleted, pd));
			}

			//add all of the columns
			if(columns != null)
				foreach(AbstractColumn column in columns)
				{
					AddDescriptor(new RenderedTuplePropertyDescriptor(this, column), designMode);
				}
	
			// Columns come first, so default attribute and ExternalId descriptors whose names a
			// column already uses are skipped by NonExistingPropDesc.
			if(addDefaultProperties || addDefaultNestings || addExternalId)
			{
				if(m_StaticContext != null && m_StaticContext.StaticUmlType != null)
				{
					IClassifier staticType = m_StaticContext.StaticUmlType;

					if(staticType is ICollectionType)
					{
						throw new Exception("Internal error");
					}
					else if(staticType is IClass)
					{

						if (addExternalId && NonExistingPropDesc("ExternalId"))
							AddDescriptor(new RenderedTuplePropertyDescriptor("ExternalId", this, "self.externalId", false), designMode);


						//First, add the default columns (=attributes of static type
						//as properties)
						IClass umlClass = (IClass)staticType;
						for(int i = 0; i < umlClass.EcoClass.AllStructuralFeatures.Count; i++)
						{
							IStructuralFeature feature = umlClass.EcoClass.AllStructuralFeatures[i];
							if(feature is IAttribute && addDefaultProperties != false)
							{
								IAttribute attr = (IAttribute)feature;

								if(NonExistingPropDesc(attr.Name))
									AddDescriptor(new RenderedTuplePropertyDescriptor(attr.Name, this, "self." + attr.Name, false), designMode);
							}
							else if(feature is IAssociationEnd)
							{
								IAssociationEnd ae = (IAssociationEnd)feature;

								// Unnamed or non-navigable ends are skipped. Nesting takes
								// precedence: with addDefaultNestings a list descriptor on self.X
								// is added, otherwise a single-valued end (upper 1) becomes a read
								// of self.X.asString.
								if(ae.Name.Length > 0 && ae.IsNavigable)
								{
									if(addDefaultNestings == true)
										AddDescriptor(new RenderedTuplePropertyDescriptor(ae.Name, this, "self." + ae.Name, true), designMode);
									else if(addDefaultProperties && ae.Multiplicity.Upper == 1)
										AddDescriptor(new RenderedTuplePropertyDescriptor(ae.Name, this, "self." + ae.Name + ".asString", false), designMode);
								}
							}
						}
					}
					else if(staticType is IPrimitiveType)
						AddDescriptor(new RenderedTuplePropertyDescriptor("self", this, "self", false), designMode);
				}
			}
		}
	}
}
