/*
 * Connects an ElementHandle to a RenderedList and its RenderedTupleDescriptor, and acts as the
 * list's rendering context. Setup and out-of-date parts queue the adapter on DisplayQueue. The
 * list is then brought current either at idle notification or on demand through EnsureCurrent.
 */
using System.Collections;

using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Provides glue between the aspects of the RenderedList that depend on the
	/// actual ElementHandle. Has a Notify method for handling OnIdle events.
	/// </summary>
	public sealed class HandleAdapter : ITupleListRenderingContext, ISubscribableElementProvider, INotifyOnIdle
	    {
		private readonly ElementHandle m_Handle;
		private readonly RenderedList m_RenderedList;
		private readonly RenderedTupleDescriptor m_TupleDescriptor;

		public HandleAdapter(ElementHandle handle) 
		    {
			m_Handle = handle;
			m_RenderedList = new RenderedList(this);
			// Columns are typed against the element type of a collection, not the collection
			// itself, because the handle's context is wrapped in ItemStaticContext.
			m_TupleDescriptor = new RenderedTupleDescriptor(new ItemStaticContext(handle));
			// Descriptor changes are forwarded as list-changed signals to whatever is bound to the
			// list.
			TupleDescriptor.DescriptorsChanged += new SignalListChangedHandler(
				m_RenderedList.SignalListChanged
				);
		}

		public void SetupProperties(
		    ColumnCollection columns,
		    bool addDefaultProperties,
		    bool addDefaultNestings,
		    bool addExternalId,
		    NestingCollection nestings,
		    bool desginMode) 
		    {
			
			TupleDescriptor.SetupProperties(
				columns, 
				addDefaultProperties, 
				addDefaultNestings,
				addExternalId,
				new DescriptorFactory(m_Handle, nestings, addDefaultNestings, desginMode),
				desginMode
				);
			// The list learns of the new descriptor first; queuing then defers refreshing its
			// contents.
			m_RenderedList.TupleDescriptorChanged();
			Enqueue();
		}

		public IList List 
		    {
			get 
			{
				return m_RenderedList;
			}
		}

		/// <summary>
		/// True while the adapter sits on DisplayQueue, so Enqueue adds it only once.
		/// </summary>
		private bool m_InQueue = false;
		private void Enqueue() 
		    {
			if (m_InQueue) 
			{
				return;
			}
			DisplayQueue.Add(this);
			m_InQueue = true;
		}

		public object GetRenderedTupleForElement(IElement element)
		    {
			return new RenderedTuple(element, new TupleContext(this));
		}

		public void EnsureCurrent() 
		    {
			// Refreshes now and leaves the queue, so no idle refresh stays pending.
			m_RenderedList.MakeListsCurrent();
			if (m_InQueue) 
			{
				DisplayQueue.Remove(this);
				m_InQueue = false;
			}
		}

		#region INotifyOnIdle Members

		void INotifyOnIdle.NotifyOnIdle()
		    {
			m_RenderedList.MakeListsCurrent();
			// Clearing the flag lets the next Enqueue queue the adapter again.
			m_InQueue = false;
		}

		#endregion

		#region ITupleListRenderingContext Members
		
		IEcoServiceProvider IRenderingContext.ServiceProvider 
		    {
			get 
			{
				return m_Handle;
			}
		}

		public RenderedTupleDescriptor TupleDescriptor 
		    {
			get 
			{
				return m_TupleDescriptor;
			}
		}

		/// <summary>
		/// A stale tuple part defers the refresh by queuing the adapter.
		/// </summary>
		void ITupleRenderingContext.PartOutOfDate()
		    {
			Enqueue();
		}

		IElement IElementProvider.Element 
		    {
			get 
			{
				return m_Handle.Element;
			}
		}

		void ISubscribableElementProvider.SubscribeToElement(ISubscriber subscriber)
		    {
			m_Handle.SubscribeToElement(subscriber);
		}
		#endregion
	}
}
