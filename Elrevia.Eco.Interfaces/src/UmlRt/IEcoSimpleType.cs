namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Summary description for IEcoSimpleType.
	/// </summary>
	public interface IEcoSimpleType: IEcoClassifier
	{
		/// <summary>
		/// DefaultContent gives the default value as a plain object.
		/// </summary>
		object DefaultContent { get; }
	}
}
