/*
 * Returns the instances of a class, either all of them or only the loaded ones. Subscribers can
 * follow objects being added to or removed from that class.
 */
using Elrevia.Eco.Subscription;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IExtentService.
	/// </summary>
	public interface IExtentService
	{
		IObjectList AllInstances(IClass c);
		IObjectList AllLoadedInstances(IClass c);
		void SubscribeToObjectAdded(ISubscriber subscriber, IClass c);
		void SubscribeToObjectRemoved(ISubscriber subscriber, IClass c);
	}
}
