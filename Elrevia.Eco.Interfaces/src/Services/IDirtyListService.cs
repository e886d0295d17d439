using System;

using Elrevia.Eco.Subscription;
using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IDirtyListService.
	/// </summary>
	public interface IDirtyListService
	{
		/// <summary>
		/// Returns a compiled list of all, not only loaded, objects that
		/// are marked as dirty by the StateManager
		/// </summary>
		/// <returns></returns>
		IObjectList AllDirtyObjects();
		/// <summary>
		/// If the list is empty then this returns false
		/// </summary>
		/// <returns></returns>
		Boolean HasDirtyObjects();
		/// <summary>
		/// Subscribers are notified through ISubscriber.Receive, and its return value decides
		/// whether they stay subscribed.
		/// </summary>
		void Subscribe(ISubscriber subscriber);
	}
}
