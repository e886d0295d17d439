using System;
using System.Data;
using System.Collections.Specialized;

using Elrevia.Data.Common;
using Elrevia.Data.Provider;
using Elrevia.Data.Schema;

using Elrevia.Eco.Globalization;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Persistence.Connection
{
	public sealed class RenverelIDatabaseImpl:AbstractIDatabaseImpl
	{
		#region Private Fields

		RenverelConnection _Connection;

		#endregion

		#region Constructors
		public RenverelIDatabaseImpl(RenverelConnection connection, SqlDatabaseConfig config):base (config)
		{
			this._Connection = connection;
		}
		#endregion Constructors

		#region RENVEREL-specific overrides
		public override System.Data.IDbConnection DbConnection{get{return this._Connection;}}

		public override bool SupportsDefaultColumnValues{get{return true;}}

		public override DataTable GetIndexDefsForTable(string tableName)
		{
			return _Connection.GetMetaData().GetIndices(tableName, IndexType.Index );
		}

		/// <summary>
		/// Returns all tablenames from the database.
		/// </summary>
		/// <param name="systemTables">If true the list will contain system tables</param>
		/// <param name="pattern">Used to filter the result. 
		/// If the pattern is an empty string or "*" all tables will be returned.</param>
		/// <returns>A StringCollection</returns>
		public override StringCollection AllTableNames( string pattern, bool systemTables)
		{
			this.EnsureConnected();
			StringCollection tables = new StringCollection();
			// "*" and an empty pattern both mean that no filtering is done.
			if (pattern == "*")
				pattern = "";
			ISQLMetaData metadata = this._Connection.GetMetaData();
			DataTable data;

			// Regular tables
			data = metadata.GetTables(pattern ,TableType.TablesOnly );
			foreach ( DataRow row in data.Rows )
			{
				string tablename = row[3].ToString().Trim();
				// With a pattern, only names equal to it, ignoring case, are kept.
				if (pattern == "" || tablename.ToUpper() == pattern.ToUpper())
					tables.Add(tablename);
			}

			if (systemTables)
			{
				// System tables
				data = metadata.GetTables(pattern ,TableType.DataDictionary );
				foreach ( DataRow row in data.Rows )
				{
					// System tables are added without the pattern check applied to regular tables.
					tables.Add(row[3].ToString().Trim()); 
				}
			}
			return tables;
		}

		/// <summary>
		/// Every read gets an implicit transaction whenever no transaction is active, regardless of
		/// the configured fetch level.
		/// </summary>
		public override bool AlwaysReadInTransactions{get{return true;}}

		/// <summary>
		/// Gets an implementation of the querys. Used internally by GetQuery.
		/// </summary>
		/// <returns></returns>
		protected override AbstractIQueryImpl CreateCommand()
		{
			// The active explicit or implicit transaction is attached now; a transaction started
			// later is not picked up by this command.
			EnsureConnected();
			RenverelCommand command = new RenverelCommand();
			command.Connection = _Connection;
			if (this.InTransaction)
				command.Transaction = CurrentTransaction;
			else if (this.InImplicitTransaction)
				command.Transaction = ImplicitTransaction;
			return new RenverelIQueryImpl(command, this);
		}

		protected internal override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
		{
			// RENVEREL uses positional '?' markers, so the parameters are reordered to match the text.
			return ConvertParametersToQuestionMarks(commandText, parameters);
		}
		#endregion Protected Methods

	}
}
