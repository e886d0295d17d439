namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// The type of a tuple.
	/// </summary>
	public interface ITupleType : IClassifier
	{
	}
}
