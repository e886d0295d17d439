using Elrevia.Eco.Internal;

namespace Elrevia.Eco
{
	/// <summary>
	/// Served by the object that read the model, so persistence can reach the model it was read
	/// into.
	/// </summary>
	public interface IMoldModelProvider
	{
		TMoldModel MoldModel { get; }
	}
}
