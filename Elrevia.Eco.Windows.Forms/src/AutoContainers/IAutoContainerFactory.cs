using Elrevia.Eco.UmlRt;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Handles;

namespace Elrevia.Eco.AutoContainers
{
	/// <summary>
	/// Interface that must be implemented by a factory in order to be registered with the Automatic Container
	/// Service.
	/// </summary>
	public interface IAutoContainerFactory
	{
		/// <summary>
		/// Return a IAutoContainer implementing class requested by the caller.
		/// </summary>
		IAutoContainer AutoContainer { get; }
		/// <summary>
		/// Function that will return a value indicating if the supplied argument
		/// is a class (IClass) for which this factory can supply an IAutoContainer.
		/// </summary>
		bool Matches(IModelElement modelElement);
	}
}
