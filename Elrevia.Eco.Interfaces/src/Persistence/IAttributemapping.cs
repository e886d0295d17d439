/*
 * Maps one modeled attribute onto several database columns, so every per-column member works with
 * arrays. ValueToParameters writes a value into one parameter per column, and ColumnsToValue
 * rebuilds the value from the column values.
 */
using System;
using System.Data;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Summary description for IAttributemapping.
	/// </summary>
	public interface IAttributemapping
	{
		string[] ColumnNames(string name);
		string[] ColumnTypes(int length);
		string[] DefaultDbValues(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig);
		void ValueToParameters(object value, IDataParameter[] parameters);
		object ColumnsToValue(object[] columnValues);

		//Used by SqlRetrieveModule
		bool IsEqual(Object value, Object[] columnValues);
	}
}
