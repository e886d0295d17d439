using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Sys = Elrevia.Delphi.Units.System;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// The SQL description of a whole system: every table with its columns and indexes, the
	/// system tables among them, and the creation of all of them in a database or a script.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldPSDescriptionsSQL")]
	public class TBoldSQLSystemDescription : IDisposable
	{
		internal SqlDatabaseConfig sqlDatabaseConfig;
		internal TBoldSQLTableDescriptionList sqlTablesList;
		internal Hashtable usedIndexNames = new Hashtable();
		internal TBoldSQLTableDescription tabletable;
		internal TBoldSQLTableDescription timeStampTable;
		internal TBoldSQLTableDescription lastClockTable;
		internal TBoldSQLTableDescription clockLogTable;

		public TBoldSQLSystemDescription(SqlDatabaseConfig SQLDatabaseConfig)
		{
			sqlDatabaseConfig = SQLDatabaseConfig;
			sqlTablesList = new TBoldSQLTableDescriptionList(this);
		}

		public SqlDatabaseConfig SQLDatabaseConfig
		{
			get
			{
				return sqlDatabaseConfig;
			}
		}

		public TBoldSQLTableDescriptionList SQLTablesList
		{
			get
			{
				return sqlTablesList;
			}
		}

		/// <summary>
		/// The table that lists every table of the system by name.
		/// </summary>
		public TBoldSQLTableDescription Tabletable
		{
			get
			{
				return tabletable;
			}
			set
			{
				tabletable = value;
			}
		}

		public TBoldSQLTableDescription TimeStampTable
		{
			get
			{
				return timeStampTable;
			}
			set
			{
				timeStampTable = value;
			}
		}

		public TBoldSQLTableDescription LastClockTable
		{
			get
			{
				return lastClockTable;
			}
			set
			{
				lastClockTable = value;
			}
		}

		public TBoldSQLTableDescription ClockLogTable
		{
			get
			{
				return clockLogTable;
			}
			set
			{
				clockLogTable = value;
			}
		}

		public string TableTableName()
		{
			return Tabletable.SQLName;
		}

		/// <summary>
		/// "IX_" and the table name, cut to MaxIndexNameLength (0 or less: no limit); a name
		/// already handed out gets "_2", "_3", ... within the limit.
		/// </summary>
		internal string GetUniqueIndexName(string TableName)
		{
			string baseName = "IX_" + TableName;
			string name = LimitIndexName(baseName, "");
			int counter = 2;
			while (usedIndexNames.ContainsKey(name.ToUpperInvariant()))
			{
				name = LimitIndexName(baseName, "_" + counter.ToString());
				counter++;
			}
			usedIndexNames[name.ToUpperInvariant()] = name;
			return name;
		}

		string LimitIndexName(string BaseName, string Suffix)
		{
			int maxLength = SQLDatabaseConfig.MaxIndexNameLength;
			if (maxLength > 0 && BaseName.Length + Suffix.Length > maxLength)
				BaseName = BaseName.Substring(0, Math.Max(0, maxLength - Suffix.Length));
			return BaseName + Suffix;
		}

		/// <summary>
		/// The statements that fill the system tables of a new database: one row per table in
		/// the table of tables, the first timestamp and the first clock. Values are parameters,
		/// given in Values by name.
		/// </summary>
		void InitialRows(StringCollection Statements, ArrayList Values)
		{
			for (int i = 0; i < SQLTablesList.Count; i++)
			{
				Statements.Add(BoldUtils.Format("INSERT INTO %s (%s) VALUES (:TableName)", new object[] {TableTableName(), Tabletable.ColumnsList[0].SQLName}));
				Values.Add(new object[] {"TableName", DbType.String, SQLTablesList[i].SQLName});
			}
			if (TimeStampTable != null)
			{
				Statements.Add(BoldUtils.Format("INSERT INTO %s (%s) VALUES (:TimeStamp)", new object[] {TimeStampTable.SQLName, TimeStampTable.ColumnsList[0].SQLName}));
				Values.Add(new object[] {"TimeStamp", DbType.Int32, 0});
			}
			if (LastClockTable != null)
			{
				Statements.Add(BoldUtils.Format("INSERT INTO %s (%s, %s) VALUES (:LastTimeStamp, :LastClock)", new object[] {LastClockTable.SQLName, LastClockTable.ColumnsList[0].SQLName, LastClockTable.ColumnsList[1].SQLName}));
				Values.Add(new object[] {"LastTimeStamp", DbType.Int32, 0, "LastClock", DbType.DateTime, SQLDatabaseConfig.DefaultDateTime});
			}
		}

		/// <summary>
		/// Drops the tables that the clean-up configuration picks (without one: the tables of
		/// this description that exist already), then creates every table with its indexes and
		/// fills the system tables.
		/// </summary>
		public void CreatePersistentStorage(TBoldPSParams PSParams)
		{
			IDatabase database = PSParams.Database;
			IExecQuery execQuery = database.GetExecQuery();
			try
			{
				StringCollection allTables = database.AllTableNames("", false);
				StringCollection tablesToDelete;
				if (PSParams.ConfigureCleanPS != null)
					tablesToDelete = PSParams.ConfigureCleanPS.DetermineTablesToDelete(allTables, KnownTables(database), SQLTablesList.AsStringCollection());
				else
				{
					tablesToDelete = new StringCollection();
					foreach (string tableName in allTables)
					{
						if (SQLTablesList.get_ItemsByUnquotedName(tableName) != null)
							tablesToDelete.Add(tableName);
					}
				}
				foreach (string tableName in tablesToDelete)
				{
					BoldPSDescriptionsSQL.SqlMetaLog(BoldUtils.Format(Sys.LoadResString(typeof(BoldPMConsts), BoldPMConsts.sLogDeletingTable), new object[] {tableName}));
					Execute(execQuery, SQLDatabaseConfig.GetDropTableQuery(SQLDatabaseConfig.QuoteName(tableName)), null);
				}
				BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(BoldPMConsts), BoldPMConsts.sLogCreatingTables));
				for (int i = 0; i < SQLTablesList.Count; i++)
				{
					BoldPSDescriptionsSQL.SqlMetaLog(BoldUtils.Format(Sys.LoadResString(typeof(BoldPMConsts), BoldPMConsts.sLogCreatingTable), new object[] {SQLTablesList[i].SQLName}));
					StringCollection statements = new StringCollection();
					SQLTablesList[i].SQLForCreateTable(statements, database.SupportsDefaultColumnValues);
					foreach (string statement in statements)
						Execute(execQuery, statement, null);
				}
				BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(BoldPMConsts), BoldPMConsts.sLogWritingTableNames));
				StringCollection inserts = new StringCollection();
				ArrayList values = new ArrayList();
				InitialRows(inserts, values);
				for (int i = 0; i < inserts.Count; i++)
					Execute(execQuery, inserts[i], (object[]) values[i]);
			}
			finally
			{
				database.ReleaseExecQuery(execQuery);
			}
		}

		/// <summary>
		/// Table names listed in the table of tables of an existing database; empty when that
		/// table does not exist.
		/// </summary>
		StringCollection KnownTables(IDatabase Database)
		{
			StringCollection result = new StringCollection();
			if (Database.TableExists(Tabletable.UnquotedName))
			{
				IQuery query = Database.GetQuery();
				try
				{
					query.AssignSqlText(BoldUtils.Format("SELECT %s FROM %s", new object[] {Tabletable.ColumnsList[0].SQLName, TableTableName()}));
					query.Open();
					while (!query.Eof)
					{
						result.Add(Convert.ToString(query[0].Value));
						query.Next();
					}
					query.Close();
				}
				finally
				{
					Database.ReleaseQuery(query);
				}
			}
			return result;
		}

		/// <summary>
		/// Values holds name, type and value for each parameter of the statement.
		/// </summary>
		static void Execute(IExecQuery Query, string Sql, object[] Values)
		{
			Query.AssignSqlText(Sql);
			for (int i = 0; Values != null && i < Values.Length; i += 3)
			{
				IDataParameter parameter = Query.ParamByName((string) Values[i]);
				parameter.DbType = (DbType) Values[i + 1];
				parameter.Value = Values[i + 2];
			}
			Query.ExecSql();
		}

		/// <summary>
		/// The same statements as CreatePersistentStorage without the drops, as script text: each
		/// statement ends with the configured terminator and is followed by the separator line.
		/// Parameter values are written as literals, since a script has no parameters.
		/// </summary>
		public void GenerateDatabaseScript(StringCollection Script)
		{
			StringCollection statements = new StringCollection();
			for (int i = 0; i < SQLTablesList.Count; i++)
				SQLTablesList[i].SQLForCreateTable(statements, true);
			StringCollection inserts = new StringCollection();
			ArrayList values = new ArrayList();
			InitialRows(inserts, values);
			for (int i = 0; i < inserts.Count; i++)
			{
				string statement = inserts[i];
				object[] parameters = (object[]) values[i];
				for (int p = 0; p < parameters.Length; p += 3)
					statement = statement.Replace(":" + (string) parameters[p], ScriptLiteral(parameters[p + 2]));
				statements.Add(statement);
			}
			foreach (string statement in statements)
			{
				Script.Add(statement + SQLDatabaseConfig.SqlScriptTerminator);
				if (SQLDatabaseConfig.SqlScriptSeparator != "")
					Script.Add(SQLDatabaseConfig.SqlScriptSeparator);
			}
		}

		string ScriptLiteral(object Value)
		{
			if (Value is string)
				return "'" + ((string) Value).Replace("'", "''") + "'";
			if (Value is DateTime)
				return "'" + ((DateTime) Value).ToString(SQLDatabaseConfig.DateTimeFormat) + "'";
			return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public virtual void Dispose()
		{
			object tables = sqlTablesList;
			BoldUtils.FreeAndNil(ref tables);
			sqlTablesList = null;
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}
	}
}
