/*
 * Holds one row's value for one column: it derives the element through the descriptor, caches it
 * in m_Value and reacts when the deriver reports it out of date. Out-of-date notices flow up to
 * the owning row and out to anyone subscribed through SubscribeToElement.
 */
using System;
using Elrevia.Eco.Handles;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Support.Deriver;
using Elrevia.Eco.Subscription;
using u = Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Handles
{
	public abstract class AbstractRenderedTupleProperty : AbstractDeriver, ISubscribableElementProvider
	{
		protected readonly RenderedTuplePropertyDescriptor m_Descriptor;
		protected readonly ITuplePropertyRenderingContext m_Owner;
		protected u.IElement m_Value = null;
		private readonly Publisher m_elementChangedPublisher = new Publisher();

		public abstract object GetValue();

		public abstract void SetValue(object value);

		protected u.IElement Value
		{
			get
			{
				EnsureCurrent();
				return m_Value;
			}
		}

		public AbstractRenderedTupleProperty(RenderedTuplePropertyDescriptor descriptor, ITuplePropertyRenderingContext owner)
		{
			m_Descriptor = descriptor;
			m_Owner = owner;
		}
		
		internal virtual void MakeListsCurrent()
		{ }

		public override string ToString()
		{
			if(m_Owner.Element == null)
				return base.ToString();
			else
				return m_Owner.Element.AsObject.ToString();
		}

		protected override void DoNotifyOutOfDate()
		{
			// Marking the row first lets the list contents find it as changed; element subscribers
			// are told afterwards.
			m_Owner.PropertyOutOfDate();
			m_elementChangedPublisher.Send(this, EventArgs.Empty);
		}

		protected override void DoDeriveAndSubscribe(bool subscribe)
		{
			u.IElement o = m_Value;

			if ( subscribe )
			{
				// Subscribing passes both subscribers so later changes reach this deriver;
				// otherwise the value is derived once with no subscription.
				m_Value = m_Descriptor.DeriveAndSubscribe(
					((IRenderingContext) m_Owner).ServiceProvider,    
					m_Owner.Element, 
					ReevaluateSubscriber, 
					ResubscribeSubscriber
					);
			}
			else
			{
				m_Value = m_Descriptor.DeriveAndSubscribe(
					((IRenderingContext) m_Owner).ServiceProvider,
					m_Owner.Element,
					null,
					null
					);
			}

			// A first derivation, with no previous value, raises nothing; only a replaced value
			// fires the descriptor's ValueChanged.
			if ( o != null && !o.Equals(m_Value) )
			{
				/**
				 We have to raise this event internally in property because DeriveHelper 
				 is private and therefore we cannot raise OnPropertyValueChanged(this, null); 
				 in enter scope
				 * */
				m_Descriptor.DoOnValueChanged(this, null);
			}		
		}

		#region IElementProvider Members

		/// <summary>
		/// Goes through Value so callers get the element after EnsureCurrent, not the raw cached
		/// field.
		/// </summary>
		IElement IElementProvider.Element{ get{ return Value; } }

		#endregion

		#region ISubscribableElementProvider Members

		void ISubscribableElementProvider.SubscribeToElement(ISubscriber subscriber)
		{
			m_elementChangedPublisher.AddSubscription(subscriber);
		}

		#endregion
	}
}
