namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// An expression in a given language.
	/// </summary>
	public interface IExpression
	{
		/// <summary>
		/// Returns the language of the Expression.
		/// </summary>
		string Language {get;}
		/// <summary>
		/// Returnd the body of the Expression - the actual expression, using the specified Language
		/// </summary>
		string Body {get;}
	}
}
