/*
 * Represents one row of a rendered list as a component whose properties are the descriptors of the
 * owner's tuple descriptor, so data binding sees one column per descriptor. GetProperty turns each
 * descriptor lazily into a per-row property object and caches it by descriptor position. When a
 * property reports it is out of date, the row records a pending change and tells its owner. The
 * list contents later signals the row as changed and clears that flag through MakeListsCurrent.
 */
using System;
using System.ComponentModel;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Globalization;
using u = Elrevia.Eco.ObjectRepresentation;
namespace Elrevia.Eco.Handles
{
	public abstract class AbstractRenderedTuple : ICustomTypeDescriptor, ITuplePropertyRenderingContext, IElementProvider
	{
		/// <summary>
		/// Set by PropertyOutOfDate and cleared by MakeListsCurrent; the list contents reads it
		/// through HasUnNotifiedChange to decide which rows get an ItemChanged signal.
		/// </summary>
		bool m_NeedsPush = false;
		private readonly ITupleRenderingContext m_Owner;
		private readonly u.IElement m_Root;

		/// <summary>
		/// Indexed like the owner's tuple descriptor and created on the first GetProperty call, so
		/// it stays null until some property is read.
		/// </summary>
		private AbstractRenderedTupleProperty[] m_Properties = null;

		public AbstractRenderedTuple(u.IElement element, ITupleRenderingContext owner)
		{
			   m_Root = element;
			m_Owner = owner;
		}

		internal bool HasUnNotifiedChange
		{get{return m_NeedsPush;}}

		internal void MakeListsCurrent()
		{
			foreach(AbstractRenderedTupleProperty p in m_Properties)
			{
				if(p != null)
					p.MakeListsCurrent();
			}
			m_NeedsPush = false;
		}

		#region Overrides of Object
		public override bool Equals(object obj)
		{
			AbstractRenderedTuple arto = obj as AbstractRenderedTuple;
			if(arto == null)
				return false;

			// Two rows match when their roots are equal elements and they share the same
			// descriptor collection instance; hashing by root alone stays consistent with this.
			return m_Root.IsEqual(arto.m_Root) && m_Owner.TupleDescriptor == arto.m_Owner.TupleDescriptor;
		}


		public override int GetHashCode()
		{
			return m_Root.GetIsEqualHashCode();
		}
		#endregion


		#region IRenderingContext Members

		u.IEcoServiceProvider IRenderingContext.ServiceProvider{get{return m_Owner.ServiceProvider;}}

		#endregion

		#region ITuplePropertyRenderingContext Members

		void ITuplePropertyRenderingContext.PropertyOutOfDate()
		{
			m_NeedsPush = true;
			m_Owner.PartOutOfDate();
		}

		#endregion

		#region IElementProvider Members
		public u.IElement Element{get{return m_Root;}}

		#endregion

		#region ICustomTypeDescriptor Members

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return AttributeCollection.Empty;
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return null;
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return null;
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			if(m_Owner.TupleDescriptor.Count > 0)
				return m_Owner.TupleDescriptor[0];
			else
				return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return EventDescriptorCollection.Empty;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return EventDescriptorCollection.Empty;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return m_Owner.TupleDescriptor;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return m_Owner.TupleDescriptor;
		}

		/// <summary>
		/// Returning the row itself makes descriptors receive it as the component, which
		/// GetTupleProperty casts back to a row.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		#endregion
		
		public AbstractRenderedTupleProperty GetProperty(RenderedTuplePropertyDescriptor descriptor)
		{
			if(m_Properties == null)
				m_Properties = new AbstractRenderedTupleProperty[m_Owner.TupleDescriptor.Count];

			int i = m_Owner.TupleDescriptor.IndexOf(descriptor);

			if(i == -1)
				throw new ArgumentException(ResManager.GetString(this, "sDescriptorIsNotAProperty"));

			// Nested descriptors get a list property and others get a plain one; later calls for
			// the same descriptor return the cached object.
			if(m_Properties[i] == null)
				if(descriptor.IsNested)
					m_Properties[i] = new RenderedTupleListProperty(descriptor, this);
				else
					m_Properties[i] = new RenderedTupleProperty(descriptor, this);
			return m_Properties[i];
		}
	}
}
