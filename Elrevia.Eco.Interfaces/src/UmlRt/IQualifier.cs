namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A qualifier for an associationend
	/// </summary>
	public interface IQualifier : IModelElement
	{
		/// <summary>
		/// Returns the type of the qualifier.
		/// </summary>
        IClassifier Type_ {get;}
    }
}
