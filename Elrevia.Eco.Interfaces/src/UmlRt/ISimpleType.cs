namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A simple data type.
	/// </summary>
	public interface ISimpleType : IDataType
	{
		/// <summary>
		/// Gets the Eco-specific interface, IEcoSimpleType,  to this simple type.
		/// </summary>
		IEcoSimpleType EcoSimpleType	{get;}
	}
}
