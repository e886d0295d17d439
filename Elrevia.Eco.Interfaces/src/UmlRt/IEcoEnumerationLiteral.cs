namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Summary description for IEcoEnumerationLiteral.
	/// </summary>
	public interface IEcoEnumerationLiteral
	{
		/// <summary>
		/// A literal has both an integer value and an enum object value.
		/// </summary>
		int IntegerValue { get; }
		object EnumValue { get; }
	}
}
