using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.ObjectRepresentation.Impl
{	
	/// <summary>
	/// An object that has the property to (optionally) share its contents with another object.
	/// </summary>
	internal interface ICollectionContentImplProvider  
	{
		ElementCollectionContentImpl GetContent();
		ElementCollectionContentImpl ShareContent();
	}
	
}
