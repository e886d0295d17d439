/*
 * Supplies the object-relational mapping definition. Initialize receives the type system, the
 * database and the configuration. PostCreateDb, PostEvolveDb and SaveMappingInfo each receive the
 * database, the configuration and the new mapping.
 */
using System.Collections.Specialized;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Persistence.ORMapping
{
	/// <summary>
	/// Summary description for IORMappingProvider.
	/// </summary>
	public interface IORMappingProvider
	{
		ORMappingDefinition Mapping { get; }
		void Initialize(IEcoTypeSystem typeSystem, IDatabase db, SqlDatabaseConfig config);
		StringCollection SystemTableNames();
		void PostCreateDb(IDatabase db, 
			SqlDatabaseConfig sqlDatabaseConfig,
			ORMappingDefinition newMapping);
		void PostEvolveDb(IDatabase db,
			SqlDatabaseConfig sqlDatabaseConfig,
			ORMappingDefinition newMapping);
		void SaveMappingInfo(IDatabase db, 
			SqlDatabaseConfig sqlDatabaseConfig, 
			ORMappingDefinition newMapping);
	}
}
