using System.Collections.Specialized;

using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Service is used to get information about the current type system.
	/// </summary>
	public interface ITypeSystemService
	{
		/// <summary>
		/// Returns the current type system.
		/// </summary>
		IEcoTypeSystem TypeSystem { get; }
		/// <summary>
		/// The call fills modelErrors, and the result tells whether the model passed validation.
		/// </summary>
		bool ValidateModel(StringCollection modelErrors, SqlDatabaseConfig SQLDatabaseConfig);
	}

}
