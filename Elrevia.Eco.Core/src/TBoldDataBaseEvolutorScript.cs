using System;
using System.Collections;
using System.Collections.Specialized;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Persistence.ORMapping;
using Sys = Elrevia.Delphi.Units.System;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Base of the operations of an evolution script; an operation runs its statements through
	/// the script.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldDbEvolutorScript")]
	public class TBoldScriptOperation
	{
		private TBoldDataBaseEvolutorScript script;

		public TBoldScriptOperation(TBoldDataBaseEvolutorScript Script)
		{
			script = Script;
		}

		public TBoldDataBaseEvolutorScript Script
		{
			get
			{
				return script;
			}
		}

		public string QuoteName(string Name)
		{
			return script.db.QuoteName(Name);
		}
	}

	/// <summary>
	/// The changes that bring a database from an old mapping to a new one. Operations are kept by
	/// kind and always run in this order, whatever order they were added in: add tables, add
	/// columns, copy instances (with the data moves that ride along), move data, delete
	/// instances, drop indexes, drop columns, drop tables, and last the plain SQL statements.
	/// The script either runs on a database or is written out as text.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldDbEvolutorScript")]
	public class TBoldDataBaseEvolutorScript
	{
		internal SqlDatabaseConfig db;
		internal IDatabase database;
		internal StringCollection scriptTarget;
		internal StringCollection internalLog = new StringCollection();
		internal ArrayList addedTables = new ArrayList();
		internal ArrayList addedColumns = new ArrayList();
		internal ArrayList copyInstances = new ArrayList();
		internal ArrayList moveData = new ArrayList();
		internal ArrayList deleteInstances = new ArrayList();
		internal ArrayList dropIndexes = new ArrayList();
		internal ArrayList droppedColumns = new ArrayList();
		internal ArrayList droppedTables = new ArrayList();
		internal StringCollection sqlStatements = new StringCollection();

		public TBoldDataBaseEvolutorScript()
		{
		}

		/// <summary>
		/// The statements run by UpdateDatabase, in order.
		/// </summary>
		public StringCollection InternalLog
		{
			get
			{
				return internalLog;
			}
		}

		public void AddTable(TBoldSQLTableDescription Table)
		{
			addedTables.Add(Table);
		}

		public void AddColumn(TBoldSQLColumnDescription Column)
		{
			addedColumns.Add(Column);
		}

		public void DropColumn(string TableName, string ColumnName)
		{
			droppedColumns.Add(new string[] {TableName, ColumnName});
		}

		public void DropTable(string TableName)
		{
			droppedTables.Add(TableName);
		}

		public void DropIndex(string IndexName, string TableName)
		{
			dropIndexes.Add(new TBoldDropIndex(this, IndexName, TableName));
		}

		public void AddSQLStatement(string Statement)
		{
			sqlStatements.Add(Statement);
		}

		public void CopyInstances(string ExpressionName, AliasDefinition SourceAlias, AliasDefinition TargetAlias, ClassDefinition TargetClassDef)
		{
			copyInstances.Add(new TBoldCopyInstances(this, ExpressionName, SourceAlias, TargetAlias, TargetClassDef));
		}

		public void DeleteInstances(ClassDefinition ClassDef, AliasDefinition Alias)
		{
			deleteInstances.Add(new TBoldDeleteInstances(this, ClassDef, Alias));
		}

		/// <summary>
		/// Moves OldColumn of OldAlias's table to NewColumn of NewAlias's table for the instances
		/// of ClassDef.
		/// </summary>
		public void MoveData(AliasDefinition NewAlias, AliasDefinition OldAlias, string NewColumn, string OldColumn, ClassDefinition ClassDef)
		{
			moveData.Add(new TBoldMoveData(this, OldAlias, NewAlias, OldColumn, NewColumn, ClassDef));
		}

		/// <summary>
		/// A move into the target table of a copy of the same class rides along with that copy;
		/// moves between the same two tables for the same class become one chain, so one
		/// statement moves all their columns. The remaining moves are sorted by signature.
		/// </summary>
		public void OptimizeScript()
		{
			ArrayList remaining = new ArrayList();
			foreach (TBoldMoveData move in moveData)
			{
				TBoldCopyInstances copy = null;
				foreach (TBoldCopyInstances candidate in copyInstances)
				{
					if (BoldUtils.AnsiSameText(candidate.TargetAlias.Table, move.TargetAlias.Table) && candidate.TargetClassDef == move.TargetClassDef)
						copy = candidate;
				}
				if (copy != null)
				{
					if (copy.MoveData == null)
						copy.MoveData = move;
					else
						LastInChain(copy.MoveData).AlsoMoveData = move;
					continue;
				}
				TBoldMoveData chain = null;
				foreach (TBoldMoveData candidate in remaining)
				{
					if (BoldUtils.AnsiSameText(candidate.SourceAlias.Table, move.SourceAlias.Table) && BoldUtils.AnsiSameText(candidate.TargetAlias.Table, move.TargetAlias.Table) && candidate.TargetClassDef == move.TargetClassDef)
						chain = candidate;
				}
				if (chain != null)
					LastInChain(chain).AlsoMoveData = move;
				else
					remaining.Add(move);
			}
			remaining.Sort();
			moveData = remaining;
		}

		static TBoldMoveData LastInChain(TBoldMoveData Move)
		{
			while (Move.AlsoMoveData != null)
				Move = Move.AlsoMoveData;
			return Move;
		}

		/// <summary>
		/// Writes every statement of the script, each followed by the terminator and, when one is
		/// configured, a separator line.
		/// </summary>
		public void GenerateScript(StringCollection Script, SqlDatabaseConfig SqlConfig)
		{
			db = SqlConfig;
			database = null;
			scriptTarget = Script;
			try
			{
				Run();
			}
			finally
			{
				scriptTarget = null;
			}
		}

		/// <summary>
		/// Runs every statement of the script on the database; each one run is added to
		/// InternalLog.
		/// </summary>
		public void UpdateDatabase(IDatabase Database, SqlDatabaseConfig SqlConfig)
		{
			db = SqlConfig;
			database = Database;
			try
			{
				Run();
			}
			finally
			{
				database = null;
			}
		}

		void Run()
		{
			bool includeDefaults = database == null || database.SupportsDefaultColumnValues;
			foreach (TBoldSQLTableDescription table in addedTables)
			{
				Log(DBEvolutorConst.sLogAddTable, new object[] {table.SQLName});
				StringCollection statements = new StringCollection();
				table.SQLForCreateTable(statements, includeDefaults);
				foreach (string statement in statements)
					ExecuteDatabaseCommand(statement);
			}
			foreach (TBoldSQLColumnDescription column in addedColumns)
			{
				Log(DBEvolutorConst.sLogAddColumn, new object[] {column.TableDescription.SQLName, column.SQLName});
				ExecuteDatabaseCommand(column.SQLForAddColumn(includeDefaults));
			}
			foreach (TBoldCopyInstances copy in copyInstances)
				copy.Execute();
			foreach (TBoldMoveData move in moveData)
				move.Execute();
			foreach (TBoldDeleteInstances delete in deleteInstances)
				delete.Execute();
			foreach (TBoldDropIndex dropIndex in dropIndexes)
				dropIndex.Execute();
			foreach (string[] column in droppedColumns)
			{
				Log(DBEvolutorConst.sLogDropColumn, new object[] {column[0], column[1]});
				ExecuteDatabaseCommand(db.GetDropColumnQuery(db.QuoteName(column[0]), db.QuoteName(column[1])));
			}
			foreach (string table in droppedTables)
			{
				Log(DBEvolutorConst.sLogDropTable, new object[] {table});
				ExecuteDatabaseCommand(db.GetDropTableQuery(db.QuoteName(table)));
			}
			foreach (string statement in sqlStatements)
				ExecuteDatabaseCommand(statement);
		}

		/// <summary>
		/// Format is a resource key of DBEvolutorConst; the message goes to the SQL meta log.
		/// </summary>
		public void Log(string Format, object[] Args)
		{
			BoldPSDescriptionsSQL.SqlMetaLog(BoldUtils.Format(Sys.LoadResString(typeof(DBEvolutorConst), Format), Args));
		}

		/// <summary>
		/// Runs the statement on the database, or adds it to the script text being written.
		/// </summary>
		public void ExecuteDatabaseCommand(string Statement)
		{
			if (scriptTarget != null)
			{
				scriptTarget.Add(Statement + db.SqlScriptTerminator);
				if (!string.IsNullOrEmpty(db.SqlScriptSeparator))
					scriptTarget.Add(db.SqlScriptSeparator);
				return;
			}
			IExecQuery query = database.GetExecQuery();
			try
			{
				query.AssignSqlText(Statement);
				query.ExecSql();
				internalLog.Add(Statement);
			}
			finally
			{
				database.ReleaseExecQuery(query);
			}
		}
	}
}
