using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// For internal use by the framework
	/// </summary>
	public interface IHasTypeSystem
	{
		/// <summary>
		/// The TypeSystem
		/// </summary>
		IEcoTypeSystem TypeSystem { get; }
	}
}
