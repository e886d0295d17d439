namespace Elrevia.Eco.Collections
{
	/// <summary>
	/// A generic interface for HashBase elements.
	/// </summary>
	public interface IHashBaseElement
	{
		object GetHashKey();
	}
	
}
