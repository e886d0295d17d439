using System.Data;
using System.Collections;
using System.Collections.Specialized;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Why are these methods in IKeyMapper and not IParameterized? IParameterized is implemented 
	/// by IQueryBase, which IKeyMapper uses so the former cannot depend on the latter.
	/// </summary>
	public interface IKeyMapper
	{
		void IdToParameters(ObjectId id, IDataParameter[] parameters);
		/// <summary>
		/// Builds an ObjectId from key fields read back from the database, with classId and
		/// timeStamp supplied apart from the key columns.
		/// </summary>
		ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp);
		int ColumnCount();
		void ReserveId();
		// Id mapper calls this to offer a chance to generate its new Id after being updated
		ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId);
		ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes,
			IdTranslationList translationList);
        
		/// <summary>
		/// Initializes the persistence service.
		/// </summary>
		ArrayList InitializePSDescriptions();

		/// <summary>
		/// Initializes the a database upon first connection
		/// </summary>
		void InitializeDatabase (IDatabase db);
		void InitializeDatabaseScript(StringCollection script);
		IdAllocationMode GetIdAllocationMode();
		string ColumnType(ArrayList KeyMappers, int columnNum);
		void Initialize(SqlDatabaseConfig config, Hashtable mapperDictionary, ArrayList keyMappers);
		/// <summary>
		/// Both fragment builders take idColumns for the key column names and add the id values as
		/// parameters on parameterized.
		/// </summary>
		string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns);
		string IdToWhereFragment(ObjectId id, IParameterized parameterized, StringCollection idColumns);
	}
	/// <summary>
	/// FromAttributes goes with NewIdFromAttributes, and PreUpdate goes with NewIdPreUpdate.
	/// </summary>
	public enum IdAllocationMode
	{
		FromAttributes,
		PreUpdate,
		PostUpdate
	}
}
