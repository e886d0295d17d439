namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A literal of an IEnumerationType.
	/// </summary>
	public interface IEnumerationLiteral : IModelElement
	{
        /// <summary>
        /// Gives the Eco-specific view of this literal.
        /// </summary>
        IEcoEnumerationLiteral EcoEnumerationLiteral { get; }
	}
}
