namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A primitive simple type.
	/// </summary>
	public interface IPrimitiveType : ISimpleType
	{
		/// <summary>
		/// Returns the IEcoPrimitiveType that represents the Primitive type in Eco.
		/// </summary>
		IEcoPrimitiveType EcoPrimitiveType {get;}
	}


}
