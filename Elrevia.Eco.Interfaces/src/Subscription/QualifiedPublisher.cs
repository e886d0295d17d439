using System;
using System.Collections;

namespace Elrevia.Eco.Subscription
{
	/// <summary>
	/// A qualified publisher is a mapping from a qualifier to a publisher.
	/// </summary>
	public sealed class QualifiedPublisher
	{
		private Hashtable hashtable = new Hashtable();

		private Publisher EnsuredPublisherForQualifier(object qualifier)
		{
			Publisher publisher = (Publisher)hashtable[qualifier];
			if (publisher==null)
			{
				publisher = new Publisher();
				hashtable[qualifier] = publisher;
			}
			return publisher;
		}

		public bool HasPublisherForQualifier(object qualifier)
		{
			return hashtable.ContainsKey(qualifier);
		}

		/// <summary>
		/// Add an subscriber that may receive events with a certain qualifier.
		/// </summary>
		public void AddSubscription(object qualifier, ISubscriber subscriber)
		{
			this.EnsuredPublisherForQualifier(qualifier).AddSubscription(subscriber);
		}

		/// <summary>
		/// Send event to relevent subscribers with a certain qualifier.
		/// </summary>
		public bool Send(object qualifier, object sender, EventArgs e)
		{
			bool retval = false;
			// Reading Hashtable with a missing key returns null, so unknown qualifiers send
			// nothing.
			Publisher pub = (Publisher)hashtable[qualifier];
			if (pub!=null)
			{
				retval = pub.Send(sender, e);
				// A publisher with no live subscribers left is removed, so
				// HasPublisherForQualifier turns false after a send that reached none.
				if (!retval)
					hashtable.Remove(qualifier);
			}
			return retval;
		}
	}
}
