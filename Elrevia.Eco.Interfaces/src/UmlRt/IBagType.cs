namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// The bag kind of a collection type.
	/// </summary>
	public interface IBagType : ICollectionType
	{
	}
}
