/*
 * Gives a non-nested column's value to data binding and writes edits back.
 */
using System;
using Elrevia.Eco.Handles;
using u = Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Support.Deriver;

namespace Elrevia.Eco.Handles
{
	public sealed class RenderedTupleProperty : AbstractRenderedTupleProperty
	{
		public RenderedTupleProperty(RenderedTuplePropertyDescriptor descriptor, ITuplePropertyRenderingContext owner) : base(descriptor, owner)
		{
		}

		public override object GetValue()
		{
			// Missing values become DBNull, and a collection or object list yields its count, for
			// example 3 for three elements.
			if(Value == null)
				return DBNull.Value;

			if(Value is u.IElementCollection)
				return ((u.IElementCollection)Value).Count;

			if(Value is u.IObjectList)
				return ((u.IObjectList)Value).Count;
						 
			object res = Value.AsObject;
			if(res == null)
				return DBNull.Value;

			else
				return res;
		}

		public override void SetValue(object value)
		{
			if(value == DBNull.Value)
				value = null;

			// Event-derived columns hand the value to ReverseDerive, which does nothing without a
			// ReverseDeriveValue handler; other columns write only into a mutable derived element.
			if(m_Descriptor.IsEventDerived)
			{
				// The derivation is dealt with using events
				m_Descriptor.ReverseDerive(((IRenderingContext)m_Owner).ServiceProvider, m_Owner.Element, value);
			}
			else
			{
				// Normal derived column
				if(Value != null && Value.Mutable)
					m_Value.AsObject = value;
			}
		}
	}
}
