namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// The set kind of a collection type.
	/// </summary>
	public interface ISetType : ICollectionType
	{
	}
}
