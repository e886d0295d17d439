namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A collection of IQualifiers.
	/// </summary>
	public interface IQualifierCollection
	{
        /// <summary>
        /// Indexes run from zero to Count minus one.
        /// </summary>
        IQualifier this[int index] { get; }
        int Count { get; }
	}
}
