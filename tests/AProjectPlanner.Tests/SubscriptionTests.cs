/*
 * Tests a plain publisher and a qualified one using TestSubscriber, whose Events list records each
 * delivery, by counting entries after Send.
 */
using System;
using Elrevia.Eco.Subscription;
using Xunit;

namespace AProjectPlanner.Tests
{
	// Handles re-derive when what they read changes: that rests on the publisher's rules.
	public class SubscriptionTests
	{
		[Fact]
		public void PublisherSendsOnceToEachSubscriberAndDropsDeactivatedOnes()
		{
			Publisher publisher = new Publisher();
			TestSubscriber subscriber = new TestSubscriber(this);
			publisher.AddSubscription(subscriber);
			// Subscribing the same subscriber twice still yields one event per Send.
			publisher.AddSubscription(subscriber);
			// Send returns true when at least one subscriber received the event.
			Assert.True(publisher.Send(this, EventArgs.Empty));
			Assert.Single(subscriber.Events);

			// After Deactivate, the next Send reaches nobody and returns false, and the publisher
			// has no subscribers left.
			subscriber.Deactivate();
			Assert.False(publisher.Send(this, EventArgs.Empty));
			Assert.False(publisher.HasSubscribers());
		}

		[Fact]
		public void QualifiedPublisherSendsOnlyToItsQualifier()
		{
			QualifiedPublisher publisher = new QualifiedPublisher();
			TestSubscriber name = new TestSubscriber(this);
			TestSubscriber other = new TestSubscriber(this);
			publisher.AddSubscription("Name", name);
			publisher.AddSubscription("Other", other);
			publisher.Send("Name", this, EventArgs.Empty);
			Assert.Single(name.Events);
			Assert.Empty(other.Events);
		}
	}
}
