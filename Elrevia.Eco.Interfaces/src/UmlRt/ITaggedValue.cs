namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A tag and its value applied to a model element.
	/// </summary>
	public interface ITaggedValue
	{
		/// <summary>
		/// Gets the name of the tag for this tagged value
		/// </summary>
        string Tag { get; }

		/// <summary>
		/// Gets the value of the tag for this tagged value
		/// </summary>
        string Value { get; }
	}
}
