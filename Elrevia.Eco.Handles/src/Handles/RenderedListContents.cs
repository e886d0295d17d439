/*
 * Keeps the row objects of a rendered list in step with the context's element, which may be
 * nothing, a single element or a collection. DoDeriveAndSubscribe reuses matching rows, inserts or
 * drops the rest, and collapses all changes into one ListChangedEventArgs sent through the owner.
 * A descriptor change forces a full clear and Reset on the next derivation. MakeListsCurrent turns
 * rows' pending changes into ItemChanged signals.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Elrevia.Eco.Support;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Support.Deriver;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Handles
{
	public sealed class RenderedListContents : AbstractDeriver
	{
		private readonly RenderedList m_Owner;
		private readonly ArrayList m_ItemList = new ArrayList();
		/// <summary>
		/// Set by TupleDescriptorChanged and cleared at the end of DoDeriveAndSubscribe.
		/// </summary>
		private bool m_TupleDescriptorChanged;

		public override string ToString()
		{
			IElementProvider provider = m_Owner.Context;
			if(provider.Element == null)
				return base.ToString();
			else
				return provider.Element.AsObject.ToString();
		}



		/// <summary>
		/// Notifies the list contents that the descriptors
		/// have been changed and it needs to update
		/// all RenderedTuples and prepare for a complete
		/// ListChanged signal
		/// </summary>
		public void TupleDescriptorChanged()
		{
			m_TupleDescriptorChanged = true;
		}

		public System.Collections.IList List
		{
			get{return m_ItemList;}
		}

		public void RemoveAt(int index)
		{
			m_ItemList.RemoveAt(index);
			m_Owner.SignalListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		public void MakeListsCurrent()
		{
             EnsureCurrent();
			for(int i = 0; i < m_ItemList.Count; i++)
			{
				// Only rows whose properties reported a change get signalled, and their flags are
				// cleared afterwards so the next call skips them.
				if(this[i].HasUnNotifiedChange)
				{
					m_Owner.SignalListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, i));
					this[i].MakeListsCurrent();
				}
			}
		}

		private AbstractRenderedTuple this[int index]
		{get{return (AbstractRenderedTuple) m_ItemList[index];}}

		public RenderedListContents(RenderedList context)
		{
			m_Owner = context;
		}

		protected override void DoNotifyOutOfDate()
		{
			((ITupleRenderingContext)m_Owner.Context).PartOutOfDate();
		}

		private static ListChangedEventArgs MergeEvents(ListChangedEventArgs oldEvent, ListChangedEventArgs newEvent)
		{
			if(oldEvent == null)
				return newEvent;
			if(newEvent == null)
				return oldEvent;
		
			// Any two events merge into a Reset, so a single insertion reaches the owner as
			// ItemAdded while two changes become one Reset.
			return new ListChangedEventArgs(ListChangedType.Reset, -1);
		}
		
		private ListChangedEventArgs EnsureElement(int index, IElement element, ListChangedEventArgs oldEvent)
		{
			// Example: rows A,B,C and collection A,C. Index 0 keeps A. At index 1, B differs but
			// the next row is C, so B is removed as ItemDeleted 1, and Trim(2) then has nothing to
			// drop.
			if(m_ItemList.Count > index && this[index].Element.IsEqual(element))
				return oldEvent;
			else if(m_ItemList.Count > index + 1 &&  this[index+1].Element.IsEqual(element))
			{
				m_ItemList.RemoveAt(index);
				return MergeEvents(oldEvent, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			}
			else
			{
				m_ItemList.Insert(index, new RenderedTuple(element, m_Owner.Context));
				return MergeEvents(oldEvent, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			}
		}

		private ListChangedEventArgs Trim(int trimmedCount, ListChangedEventArgs oldEvent)
		{
			ListChangedEventArgs e = oldEvent;
			while(m_ItemList.Count > trimmedCount)
			{
				m_ItemList.RemoveAt(m_ItemList.Count-1);
				// After the removal Count equals the removed index; trimming 3 rows to 1 removes
				// indexes 2 and 1, which merge into a Reset.
				e = MergeEvents(e, new ListChangedEventArgs(ListChangedType.ItemDeleted, m_ItemList.Count));
			}
			return e;
		}



		protected override void DoDeriveAndSubscribe(bool subscribe)
		{
			ListChangedEventArgs e = null;
			if(m_TupleDescriptorChanged)
			{
				m_ItemList.Clear();
				e = new ListChangedEventArgs(ListChangedType.Reset, -1);
			}

			IElement element = ((IElementProvider)m_Owner.Context).Element;
			// A null element shows as no rows, and so does an object element whose container count
			// is zero.
			if(element == null || element.ContentType == ContentType.Object && ((IObjectContainer)(IObject)element).Count == 0)
				e = Trim(0, e);
			else
			{
				IElementCollection collection = ((IElementProvider)m_Owner.Context).Element as IElementCollection;
				if(collection == null)
				{
					// A non-collection element becomes exactly one row.
					e = EnsureElement(0, element, e);
					e = Trim(1, e);
				}
				else
				{
					for(int i = 0; i < collection.Count; i++)
					{
						e = EnsureElement(i,  collection[i], e);
					}
					e = Trim(collection.Count, e);
				}
			}

			if(subscribe)
			{
				((ISubscribableElementProvider)m_Owner.Context).SubscribeToElement(ResubscribeSubscriber);
				if(((IElementProvider)m_Owner.Context).Element != null)
					((IElementProvider)m_Owner.Context).Element.SubscribeToValue(ReevaluateSubscriber);
			}

			if(e != null) m_Owner.SignalListChanged(e);

			m_TupleDescriptorChanged = false;
		}

		public void Deactivate()
		{
			CancelAllSubscriptions();
		}

	}
}
