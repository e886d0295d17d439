using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IExternalIdService.
	/// </summary>
	public interface IExternalIdService
	{
		/// <summary>
		/// ObjectForId takes a string produced by IdForObject.
		/// </summary>
		string IdForObject(IObject obj);
		IObject ObjectForId(string id);
	}
}
