namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Summary description for IGenerateBasicCheckMapping.
	/// </summary>
	public interface INonBooleanBooleanMapping
	{
		/// <summary>
		/// For a boolean stored in a non-boolean column, this is the text that stands for true.
		/// </summary>
		string TrueString { get; }
	}
}
