using System.Collections;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Handles;

namespace Elrevia.Eco.AutoContainers
{
	/// <summary>
	/// Automatic Container Service interface definition.
	/// Must be implemented by a class that the client application
	/// will use.
	/// </summary>
	public interface IAutoContainerService
	{
		/// <summary>
		/// Will return a AutoContainer representation that can present
		/// given element.
		/// </summary>
		IAutoContainer RetrieveContainer(IElement element, AutoContainerArgs autoContainerArgs);

		/// <summary>
		/// Unlike RetrieveContainer, the name suggests a new container that bypasses any reuse
		/// cache set by ContainerReusage.
		/// </summary>
		IAutoContainer CreateContainer(IElement element, AutoContainerArgs autoContainerArgs);

		/// <summary>
		/// Factories are consulted through Matches to decide which one supplies a container for a
		/// model element.
		/// </summary>
		void AddFactory(IAutoContainerFactory autoContainerFactory);
		/// <summary>
		/// Return true if the autocontainer factory was removed with its autocontainers
		/// </summary>
		bool RemoveFactory(IAutoContainerFactory autoContainerFactory);
		/// <summary>
		/// ArrayList contains all IAutoContainerFactory implementing instances currently registered
		/// with the service.
		/// </summary>
		ArrayList RegisteredFactories();
	}
}
