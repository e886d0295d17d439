/*
 * Declares database-side persistence contracts: a mapper that fetches, queries and updates object
 * data against an IDatabase, a handler that creates, scripts or evolves the schema from new and
 * old O/R mapping providers, a sink that accepts commit blocks, and a schema evolutor that
 * produces scripts, warnings and errors. Mapper results are returned through out parameters rather
 * than return values.
 */
using System;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Framework;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Persistence.ORMapping;
using Elrevia.Eco.Services;

namespace Elrevia.Eco.Internal.DefaultImpl
{
	#region IPersistenceMapperWithIDatabase

	public interface IPersistenceMapperWithIDatabase
	{
		void Fetch(IDatabase database, DataRepresentation.ObjectIdList idList, out Datablock datablock, int[] memberIdList);
		/// <summary>
		/// maxResults and offset limit the id list to one window of the matching ids.
		/// </summary>
		void FetchIDListWithCondition(IDatabase database, AbstractCondition condition, out DataRepresentation.ObjectIdList idList, int maxResults, int offset);
		/// <summary>
		/// Reports, through out parameters, the id translations the update produced, the resulting
		/// version, an UpdateResult and a SyncVersion; the UpdatePrecondition and ISyncSink are
		/// passed in.
		/// </summary>
		void Update(IDatabase database, Datablock datablock, UpdatePrecondition Precondition, out DataRepresentation.IdTranslationList translationList, out int version, out UpdateResult result, out SyncVersion syncVersion, ISyncSink syncSink);
		/// <summary>
		/// VersionForTime and TimeForVersion convert between a clock time and a version number.
		/// </summary>
		void VersionForTime(IDatabase database, DateTime clockTime, out int Version);
		void TimeForVersion(IDatabase database, int version, out DateTime clockTime);
	}

	#endregion
	
	#region IPersistenceHandlerDbImplementation
	
	public interface IPersistenceHandleDbImpl
	{
		void CreateDataBaseSchema(ITypeSystemService typeSystemService, IDatabase database, SqlDatabaseConfig sqlDatabaseConfig, IORMappingProvider newMappingProvider, IORMappingProvider oldMappingProvider, IConfigureCleanPS configureCleanPS);
		System.Collections.Specialized.StringCollection CreateSchemaScript(ITypeSystemService typeSystemService, SqlDatabaseConfig sqlDatabaseConfig, IORMappingProvider newMappingProvider, IORMappingProvider oldMappingProvider);
		IDBEvolutor GetEvolutor(ITypeSystemService typeSystemService, IDatabase database, SqlDatabaseConfig sqlDatabaseConfig, IORMappingProvider newMappingProvider, IORMappingProvider oldMappingProvider);
		IPersistenceMapperWithIDatabase GetPersistenceMapper(ITypeSystemService typeSystemService, IDatabase database, SqlDatabaseConfig sqlDatabaseConfig, IORMappingProvider mappingProvider, TimeSpan versionGranularity, GetDateTimeDelegate getTime);
	}

	#endregion
	
	#region ISyncSink

	public interface ISyncSink
	{
		object SyncRoot { get; }
		/// <summary>
		/// Returns the SyncVersion assigned to the submitted CommitBlock.
		/// </summary>
		SyncVersion submit (CommitBlock commitBlock);
	}

	#endregion
	
	#region IDBEvolutor
	
	public interface IDBEvolutor
	{
		void CalculateScript();
		string[] GenerateDbScript();
		string[] GenerateMappingScript();
		string[] GenerateWarnings();
		string[] GenerateErrors();
		string[] GenerateExecutedStatements();
		IDatabase Database { get; }
		void ExecuteScript();
		FormerNamesHandler GetFormerNamesHandler();
	}

	#endregion
	
	#region GetDateTimeDelegate

	/// <summary>
	/// Supplies the clock that GetPersistenceMapper receives together with versionGranularity.
	/// </summary>
	public delegate DateTime GetDateTimeDelegate();
	
	#endregion
}
