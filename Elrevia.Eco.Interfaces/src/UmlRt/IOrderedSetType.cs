namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// The ordered set kind of a collection type.
	/// </summary>
	public interface IOrderedSetType : ICollectionType
	{
	}
}
