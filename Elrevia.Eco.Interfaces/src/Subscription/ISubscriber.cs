using System;

namespace Elrevia.Eco.Subscription
{
	/// <summary>
	/// ISubscriber is the interface subscribers use to register with a publisher.
	/// </summary>
	public interface ISubscriber
	{
		/// <summary>
		/// Receive a message (wrapped in an EventArgs) at the subscriber. The return value 
		/// signifies whether the subscriber wants to remain subscribed.
		/// </summary>
		/// <param name="sender">Object sending the message</param>
		/// <param name="e">EventArg of the notification</param>
		/// <returns></returns>
		Boolean Receive(object sender, EventArgs e);

		/// <summary>
		/// Indicates whether the subscriber is still alive
		/// </summary>
		Boolean IsAlive();
	}
}
