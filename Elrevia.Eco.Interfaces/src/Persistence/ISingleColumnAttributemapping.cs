using System;
using System.Data;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Interface for attribute mappers mapping single column values.
	/// </summary>
	public interface ISingleColumnAttributemapping
	{
		/// <summary>
		/// Single-column form; IAttributemapping has the same members with arrays for attributes
		/// spread over several columns.
		/// </summary>
		string ColumnName(string name);
		string ColumnType(int length);
		string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig);
		void ValueToParameter(object value, IDataParameter parameter);
		void StringToParameter(string value, IDataParameter parameter);
		object ColumnToValue(object columnValue);

		//Used by SqlRetrieveModule
		bool IsEqual(Object value, Object columnValue);
	}
}
