namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A stereotype of a model element.
	/// </summary>
	public interface IStereotype : IModelElement
	{
	}
}
