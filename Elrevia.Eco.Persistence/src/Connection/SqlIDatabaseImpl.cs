/*
 * Connects the abstract database to SQL Server through SqlConnection. Schema lookups run ordinary
 * queries against the sysobjects family of catalog tables through GetQuery and ReleaseQuery. They
 * therefore need an open connection and count toward the same allocation balance as callers'
 * queries. Each command receives the current explicit or implicit transaction when it is created,
 * and ':name' markers become '@name'.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;

using Elrevia.Eco.Globalization;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Persistence.Connection
{
	public sealed class SqlIDatabaseImpl:AbstractIDatabaseImpl
	{
		#region Private Fields

		SqlConnection _Connection;

		#endregion

		#region Constructors
		public SqlIDatabaseImpl(SqlConnection connection, SqlDatabaseConfig config):base (config)
		{
			this._Connection = connection;
		}
		#endregion Constructors

		#region Overrides
		public override System.Data.IDbConnection DbConnection{get{return this._Connection;}}

		public override bool SupportsDefaultColumnValues{get{return true;}}

		#region Static Helper methods (in order to ease the transition to RENVEREL)

		/// <summary>
		/// Defaults to a read-only column.
		/// </summary>
		public static DataColumn CreateColumn(string name, string dataType)
		{
			return CreateColumn(name, dataType, true);
		}

		public static DataColumn CreateColumn(string name, string dataType, bool readOnly)
		{
			DataColumn column = new DataColumn();
			column.ColumnName =name;
			// Type.GetType expects a full type name such as 'System.String' and returns null for a
			// name it cannot resolve.
			column.DataType = Type.GetType(dataType);
			column.ReadOnly = readOnly;
			column.Unique = false;
			return column;

		}
		#endregion Static Helper methods

		public override DataTable GetIndexDefsForTable(string tableName)
		{

			// Selects table, index and column names, which the loop reads by position; the table
			// name goes into the text with its quotes doubled.
			string sql =
				"SELECT o.name AS TABLE_NAME, x.name AS INDEX_NAME, c.name AS COLUMN_NAME" +
				" FROM sysobjects o " +
				"  INNER JOIN sysindexes x ON o.id = x.id" +
				"  INNER JOIN syscolumns c ON o.id = c.id" + 
				"  INNER JOIN sysindexkeys xk ON o.id = xk.id AND x.indid = xk.indid AND c.colid = xk.colid AND x.keycnt >= xk.keyno" +
				" WHERE (o.type IN ('U'))" +
				"  AND (o.name = '{0}')" +
				"  AND (x.status & 32 = 0)";
			// A null table name formats as an empty string between the quotes.
			sql = String.Format(sql, tableName == null ? null : tableName.Replace("'", "''"));
			IQuery query = this.GetQuery();
			DataTable schemaTable = new DataTable();
			schemaTable.Columns.Add(SqlIDatabaseImpl.CreateColumn("IndexName","System.String"));
			schemaTable.Columns.Add(SqlIDatabaseImpl.CreateColumn("ColumnName","System.String"));
			try 
			{
				query.AssignSqlText(sql);
				query.Open();
				while (!query.Eof)
				{
					DataRow row = schemaTable.NewRow();
					row["ColumnName"] = query[2].Value;
					row["IndexName"] = query[1].Value;
					schemaTable.Rows.Add(row);
					query.Next();
				}
			}
			finally
			{
				// The finally closes and releases the query even when Open or the loop throws, so
				// the allocation counters stay matched.
				query.Close();
				this.ReleaseQuery(query);
			}
			return schemaTable;
		}

		public override System.Collections.Specialized.StringCollection AllTableNames(string pattern, bool systemTables)
		{
			this.EnsureConnected();
			StringCollection tables = new StringCollection();
			if (pattern == "*")
				pattern = "";
			IQuery query = this.GetQuery();
			try 
			{
				string sql = "SELECT name AS TableName FROM sysobjects";
				// Without system tables, only user tables are listed, and dtproperties is left out
				// when its status is negative.
				if (!systemTables)
				{
					sql = sql + " WHERE type = 'U'";
					sql = sql + " and not (name = 'dtproperties' and status < 0)";
				}
				query.AssignSqlText(sql);
				query.Open();
				while (!query.Eof)
				{
					string tableName = (string)query[0].Value;
					// The pattern is an exact, case-insensitive name match, not a wildcard; '*'
					// and '' both mean every table.
					if (pattern.Length == 0 ||
						tableName.ToUpper() == pattern.ToUpper())
						tables.Add(tableName);
					query.Next();
				}
			}
			finally
			{
				query.Close();
				this.ReleaseQuery(query);
			}
			return tables;
		}

		protected override AbstractIQueryImpl CreateCommand()
		{
			EnsureConnected();
			SqlCommand command = new SqlCommand();
			command.Connection = _Connection;
			// The explicit transaction is checked first, though both can never be set at once.
			if (this.InTransaction)
				command.Transaction = (SqlTransaction)CurrentTransaction;
			else if (this.InImplicitTransaction)
				command.Transaction = (SqlTransaction)ImplicitTransaction;
			return new SqlIQueryImpl(command, this);

		}

		protected internal override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
		{
			// SqlClient binds parameters by '@' name, so no reordering is needed.
			return ConvertParametersToAtPrefix(commandText, parameters);
		}
		#endregion Protected Methods

	}

}
