namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// The sequence kind of a collection type.
	/// </summary>
	public interface ISequenceType : ICollectionType
	{
	}
}
