namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A data type: a classifier whose instances are values.
	/// </summary>
	public interface IDataType : IClassifier
	{
	}
}
