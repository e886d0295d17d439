namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A collection of Literals for an IEnumerationType
	/// </summary>
	public interface IEnumerationLiteralCollection
	{
		/// <summary>
		/// Getst the indexed item in this collection
		/// </summary>
		IEnumerationLiteral this[int index] {get;}

		/// <summary>
		/// Gets teh count of items in this collection
		/// </summary>
		int Count {get;}
	}
}
