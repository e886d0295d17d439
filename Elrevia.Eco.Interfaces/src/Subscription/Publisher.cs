using System;
using System.Collections;
using Elrevia.Eco.Globalization;
namespace Elrevia.Eco.Subscription
{
	public sealed class SubscriberPair
	{
		private ISubscriber valueChangeSubscriber;
		private ISubscriber resubscribeSubscriber;

		public ISubscriber ValueChangeSubscriber 
		{
			get
			{
				return valueChangeSubscriber;
			}
		}
		
		public ISubscriber ResubscribeSubscriber 
		{
			get
			{
				return resubscribeSubscriber;
			}
		}
            
		public SubscriberPair(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
		{
			this.valueChangeSubscriber = valueChangeSubscriber;
			this.resubscribeSubscriber = resubscribeSubscriber;
		}
	}

	/// <summary>
	/// Holds the real subscriber weakly, so subscribing does not keep it alive; the publisher drops
	/// the adapter once Receive returns false.
	/// </summary>
	public abstract class SubscriberAdapterBase : ISubscriber
	{
		private WeakReference actualSubscriberWeakReference;

		protected SubscriberAdapterBase( object subscriber )
		{
			actualSubscriberWeakReference = new WeakReference( subscriber );
		}

		protected abstract void DoReceive( object sender, EventArgs e, object actualSubscriber );

		#region ISubscriber Members
		bool ISubscriber.Receive( object sender, EventArgs e )
		{
			object subscriber = null;
			if ( actualSubscriberWeakReference != null )
				subscriber = actualSubscriberWeakReference.Target;
			if ( subscriber != null )
				DoReceive( sender, e, subscriber );
			// Returning false marks this adapter as collectable for the publisher.
			return ( subscriber != null );
		}

		/// <summary>
		/// The subscriber that triggered the eventlistener to be created
		/// </summary>
		public object ActualSubscriber 
		{ 
			get 
			{ 
				if ( actualSubscriberWeakReference != null )
					return actualSubscriberWeakReference.Target; 
				else 
					return null; 
			} 
		}

		///<summary>Deactivate the subscriber so that it does no receive events.
		///</summary>
		public void Deactivate()
		{
			// After this call Receive returns false and IsAlive is false, so the next send drops
			// the adapter.
			actualSubscriberWeakReference = null;
		}
		
		public bool IsAlive()
		{
			return actualSubscriberWeakReference != null && actualSubscriberWeakReference.IsAlive;
		}	
		#endregion
	}

	/// <summary>
	/// Event sink to be used for testing. The subscriber will remember all events received.
	/// </summary>
	public sealed class TestSubscriber : ISubscriber
	{
		public TestSubscriber( object subscriber )
		{
		}

		#region ISubscriber Members

		bool ISubscriber.Receive( object sender, EventArgs e )
		{
			if ( m_Active )
				m_Events.Add( e );
			return m_Active;
		}

		public EventArgs[] Events
		{
			get 
			{ 
				EventArgs[] events = Array.CreateInstance( typeof( EventArgs ), m_Events.Count ) as EventArgs[];
				m_Events.CopyTo( events );
				return events; 
			}
		}

		public void Clear()
		{
			m_Events = new ArrayList();
		}
			
		private ArrayList m_Events = new ArrayList();
		private bool m_Active = true;

		public void Deactivate()
		{
			// After this call Events would fail, since the list is null; Receive stops recording.
			m_Events = null;
			m_Active = false;
		}
		#endregion

		bool ISubscriber.IsAlive()
		{
			return m_Active;
		}
	}

	///<summary>
	///Publish events to subscribers. EventDispatcher is the publisher.
	///</summary>
	public sealed class Publisher
	{
		///<summary>Dynamically maintained list of event listeners. This list contains strong references.
		///</summary>
		private ISubscriber[] m_List = new ISubscriber[4];

		///<summary>When count is stablilized then there might be spare positions in
		///<c>m_List</c>. <c>shrinkLimit</c> tells where we can decrement <c>m_List</c>.
		///</summary>
		private int m_ShrinkLimit = -1;

		private const int useHashtableCount = 10;

		private int count;
		private System.Collections.Hashtable hashtable;

		///<summary>
		///Adjust array to required number of elements. Some spare space is provided for
		///best performance.
		///</summary>
		private void AdjustSize(int newCount)
		{
			if (newCount == 0)
			{
				m_List = null;
				m_ShrinkLimit = -1;
				return;
			}
			// The array is kept if it is large enough and not below the shrink limit; otherwise it
			// is reallocated at twice newCount. For example, newCount 5 gives length 10 and a
			// limit of 3.
			if (newCount >= m_ShrinkLimit)
				if (m_List!=null)
					if (m_List.Length >= newCount)
						return;

			int newLength = 2*newCount;
			ISubscriber[] temp = new ISubscriber[newLength];
			if (m_List != null)
				System.Array.Copy(m_List, temp, count);
			m_List = temp;
			m_ShrinkLimit = newLength/2-2;
		}

		///<summary>
		///Add an subscriber that may receive events.
		///</summary>
		public void AddSubscription(ISubscriber subscriber)
		{
			if (subscriber == null)
				throw new ArgumentNullException();
			// Subscribers are compared by reference, and a second subscription is ignored.
			if (this.ContainsSubscriber(subscriber))
				return; // so no duplicates
			this.AdjustSize(count+1); // create spare capacity
			this.m_List[count++] = subscriber;
			if (hashtable != null)
				hashtable.Add(subscriber, null);
		}

		///<summary>Returns true if the subscriber is subscribed to by the EventDispatcher.
		///</summary>
		public bool ContainsSubscriber(ISubscriber subscriber)
		{
			if (hashtable == null)
			{
				// Above 10 subscribers, a hashtable is built lazily to make membership checks
				// O(1); after that, Add keeps it up to date.
				if (count > useHashtableCount)
				{
					hashtable = new System.Collections.Hashtable();
					for (int i = count; i-->0;)
					{
						hashtable.Add(m_List[i], null);
					}
				}
			}
			if (hashtable == null)
			{
				for (int i = count; i-->0;)
				{
					if (subscriber==m_List[i])
						return true;
				}
				return false;
			}
			else
			{
				return hashtable.ContainsKey(subscriber);
			}
		}

		///<summary>Get rid of dead weak references.
		///</summary>
		public void CollectSubscribers()
		{
			int holecount = 0;
			for (int i = 0;i<count;i++)
			{
				ISubscriber subscriber = m_List[i];
				if (subscriber == null)
					throw new Exception(ResManager.GetString(this, "sListIsNull"));
				// Dead subscribers are compacted out in place, in order, and their vacated slots
				// are nulled.
				if (!subscriber.IsAlive())
				{
					holecount++;
					if (hashtable != null)
						hashtable.Remove(subscriber);
				}
				else
				{
					if (holecount>0)
					{
						m_List[i-holecount]=subscriber;
						m_List[i]=null;
					}
				}
			}
			count -= holecount;
			// Below 10 the hashtable is dropped, and it is rebuilt only after the count goes above
			// 10 again.
			if (count < useHashtableCount)
				hashtable = null;
		}

		///<summary>Send event to relevent subscribers.
		///</summary>
		public bool Send(object sender, EventArgs e)
		{
			if (!this.HasSubscribers()) // quick return
				return false;
			bool collectable = false;
			// Sends from a snapshot, so subscriptions added during delivery do not disturb this
			// loop.
			ISubscriber[] subscribers = new ISubscriber[count];
			System.Array.Copy(m_List, subscribers, count);
			for (int i = 0, x = count; i < x; i++)
			{
				if (!subscribers[i].Receive(sender, e))
					collectable = true;
			}
			if (collectable)
				this.CollectSubscribers();
			// When count is 0, the list becomes null. AdjustSize then allocates a new list on the
			// next Add.
			this.AdjustSize(count); // to save space
			return this.HasSubscribers(); // This is for possible future usage
		}

		/// <summary>Returns true if there are any subscribers.</summary>
		public bool HasSubscribers()
		{
			return count>0;
		}

	}
}
