using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Handles;

namespace Elrevia.Eco.AutoContainers
{
	/// <summary>
	/// Interface that must be implemented by the classes that are to 
	/// represent a AutoContainer in a form.
	/// </summary>
	public interface IAutoContainer
	{
		/// <summary>
		/// Will build needed controls based on the supplied autoContainerArgs arguments.
		/// </summary>
		void BuildControls(IElement element, AutoContainerArgs autoContainerArgs);
		/// <summary>
		/// Will set up the connection between the created controls and the element.
		/// Called after BuildControls.
		/// </summary>
		void HookUpGUI(EcoSpace ecoSpace, IElement element);

		/// <summary>
		/// Set-only, so the container holds the space for its own use; callers cannot read it back
		/// through this contract.
		/// </summary>
		EcoSpace EcoSpace { set; }
	}
}
