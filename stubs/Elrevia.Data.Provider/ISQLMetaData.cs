// Stands in for the Renverel ADO.NET data provider (Elrevia.Data.Provider), which no package registry serves.
// Only the members the project calls; the answers come from PostgreSQL's own catalog.
using System.Data;
using Elrevia.Data.Schema;
using Npgsql;

namespace Elrevia.Data.Provider
{
	/// <summary>
	/// Tables and indexes of the database a connection is open on.
	/// </summary>
	public interface ISQLMetaData
	{
		/// <summary>
		/// One row a table; column 3 holds the table name. An empty pattern lists them all; any other
		/// is matched with LIKE, ignoring case.
		/// </summary>
		DataTable GetTables(string pattern, TableType tableType);

		/// <summary>
		/// One row for each column of each index of the table, in the columns IndexName and ColumnName.
		/// </summary>
		DataTable GetIndices(string tableName, IndexType indexType);
	}

	internal sealed class RenverelMetaData : ISQLMetaData
	{
		private readonly RenverelConnection connection;

		internal RenverelMetaData(RenverelConnection connection)
		{
			this.connection = connection;
		}

		public DataTable GetTables(string pattern, TableType tableType)
		{
			string where;
			if (tableType == TableType.DataDictionary)
				where = "table_schema IN ('pg_catalog', 'information_schema')";
			else
				where = "table_type = 'BASE TABLE' AND table_schema NOT IN ('pg_catalog', 'information_schema')";
			NpgsqlCommand command = new NpgsqlCommand(
				"SELECT row_number() OVER (ORDER BY table_schema, table_name) AS \"RecNo\", table_catalog AS \"CatalogName\"," +
				" table_schema AS \"SchemaName\", table_name AS \"TableName\", table_type AS \"TableType\"" +
				" FROM information_schema.tables WHERE " + where +
				" AND (@pattern = '' OR table_name ILIKE @pattern) ORDER BY table_schema, table_name",
				connection.Inner);
			command.Parameters.AddWithValue("pattern", pattern == null ? "" : pattern);
			return Load(command);
		}

		/// <summary>
		/// IndexType.Index gives the indexes that are not primary keys; the table name is matched
		/// ignoring case.
		/// </summary>
		public DataTable GetIndices(string tableName, IndexType indexType)
		{
			NpgsqlCommand command = new NpgsqlCommand(
				"SELECT t.relname AS \"TableName\", i.relname AS \"IndexName\", a.attname AS \"ColumnName\"" +
				" FROM pg_catalog.pg_index x" +
				" JOIN pg_catalog.pg_class t ON t.oid = x.indrelid" +
				" JOIN pg_catalog.pg_class i ON i.oid = x.indexrelid" +
				" JOIN pg_catalog.pg_attribute a ON a.attrelid = t.oid AND a.attnum = ANY(x.indkey)" +
				" WHERE lower(t.relname) = lower(@table) AND NOT x.indisprimary AND pg_catalog.pg_table_is_visible(t.oid)" +
				" ORDER BY i.relname, a.attnum",
				connection.Inner);
			command.Parameters.AddWithValue("table", tableName == null ? "" : tableName);
			return Load(command);
		}

		private static DataTable Load(NpgsqlCommand command)
		{
			DataTable result = new DataTable();
			using (command)
			using (NpgsqlDataReader reader = command.ExecuteReader())
				result.Load(reader);
			return result;
		}
	}
}
