namespace Elrevia.Eco.Persistence.Configuration
{
	/// <summary>
	/// Configure how the ORM maps names to database identifiers and how to
	/// handle non-ASCII characters
	/// </summary>
	public enum IdentifierCharacterMode
	{
		/// <summary>
		/// Keep all names/characters as-is and allow users to specify
		/// unicode characters
		/// </summary>
		AllowUnicode,
		/// <summary>
		/// Map non-ASCII chars to their national equivalents. All other
		/// non-ASCII chars are discarded
		/// </summary>
		MapNationalChars,
		/// <summary>
		/// Strictly conform to the standard ASCII charset. Map national
		/// chars to their closest equivalents and discard other inconvertibles
		/// </summary>
		StrictAscii
	}
}
