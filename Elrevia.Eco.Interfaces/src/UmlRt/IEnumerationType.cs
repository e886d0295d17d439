namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// An enumerated simple type.
	/// </summary>
	public interface IEnumerationType : ISimpleType
	{
		/// <summary>
		/// Gets the literals defined for this IEnumerationType
		/// </summary>
		IEnumerationLiteralCollection Literals {get;}
	}
}
