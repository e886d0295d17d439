/*
 * Wraps an ADO.NET connection behind IDatabase, tracking one explicit transaction, one implicit
 * read transaction, and counters of allocated, released, opened, closed and executed queries.
 * Queries come from CreateCommand through GetQuery or GetExecQuery and are handed back through
 * ReleaseQuery or ReleaseExecQuery. AbstractIQueryImpl updates the opened, closed and executed
 * counters on this object, and Close compares them. Subclasses supply the connection, the command
 * factory, the schema lookups and HandleCommandParameters, which rewrites ':name' markers with
 * FindFirstParam and one of the Convert helpers. A transaction of either kind can start only while
 * connected and while no other transaction is active.
 */
using System;
using System.Data;
using System.Collections.Specialized;

using Elrevia.Eco.Persistence.Configuration;

using Elrevia.Eco.Globalization;
using Elrevia.Eco.Logging;

namespace Elrevia.Eco.Persistence.Connection
{
	#region AbstractIDatabaseImpl
	/// <summary>
	/// Provides provider dependent connection mechanisms
	/// </summary>
	public abstract class AbstractIDatabaseImpl : IDatabase
	{
		/// <summary>
		/// Source of the update and fetch isolation levels; stored as given, with no null check.
		/// </summary>
		private SqlDatabaseConfig _Config;
		/// <summary>
		/// Set only by DisposeConnection; after that Connected reports false without touching
		/// DbConnection.
		/// </summary>
		private bool _Disposed = false;

		internal SqlDatabaseConfig Config { get { return _Config; } }

		#region Constructors
		// See SqlIDatabaseImpl, RenverelIDatabaseImpl for further constructors. 
		protected AbstractIDatabaseImpl(SqlDatabaseConfig config)
		{
			this._Config = config;
		}
		#endregion Constructors

		#region Private and Protected methods
		/// <summary>
		/// Guard for transaction, query and schema operations; because it relies on Connected, it
		/// also fails after disposal.
		/// </summary>
		protected void EnsureConnected()
		{
			if (!this.Connected)
				throw new InvalidOperationException(ResManager.GetString(typeof(AbstractIDatabaseImpl),"sNotConnected"));
		}
		#endregion Private and Protected methods

		#region Explicit IDatabase Members
	
		#region Explicit transaction control
		void IDatabase.StartTransaction()
		{
			EnsureConnected();
			// Refuses to start while any query from GetQuery or GetExecQuery is unreleased,
			// because CreateCommand attaches a transaction only when it creates a command, so
			// those commands would run outside the new transaction.
			if(_QueriesAllocated > _QueriesReleased)
				throw new InvalidOperationException(ResManager.GetString(typeof(AbstractIDatabaseImpl),"sAllocatedQueriesNotAllowedWhenStartingTransaction"));
			if (_ImplicitTransaction != null)
				throw new InvalidOperationException(ResManager.GetString(typeof(AbstractIDatabaseImpl),"sImplicitReadTransactionInProgress"));
			if (_Transaction != null)
				throw new InvalidOperationException(ResManager.GetString(typeof(AbstractIDatabaseImpl),"sTransactionInProgress"));
			// Unspecified in the configuration means the provider's default isolation level is
			// used.
			if (Config.UpdateIsolationLevel != IsolationLevel.Unspecified)
				_Transaction = this.DbConnection.BeginTransaction(Config.UpdateIsolationLevel);
			else
				_Transaction = this.DbConnection.BeginTransaction();
			_TransactionsStarted++;
		}

		void IDatabase.Commit()
		{
			EnsureConnected();
			if (_Transaction == null)
				throw new InvalidOperationException(ResManager.GetString(typeof(AbstractIDatabaseImpl),"sNoTransactionToCommit"));
			// The field is cleared only after Commit returns, so if Commit throws the transaction
			// stays recorded and RollBack can still be called.
			_Transaction.Commit();
			_Transaction = null;
			_Commits++;
		}
		void IDatabase.RollBack()
		{
			EnsureConnected();
			if (_Transaction == null)
				throw new InvalidOperationException(ResManager.GetString(typeof(AbstractIDatabaseImpl),"sNoTransactionToRollback"));
			_Transaction.Rollback();
			_Transaction = null;
			_Rollbacks++;
		}
		#endregion Explicit transaction control
		#region Explicit control of Open/close


		void IDatabase.Open()
		{
			// Opening an already open connection does nothing and keeps the earlier OpenSince
			// time.
			if (this.Connected)
				return;
			DbConnection.Open();
			// Local time of the last real open; it stays DateTime.MinValue until the first Open.
			_OpenTime = DateTime.Now;
		}

		private DateTime _OpenTime;

		System.DateTime IDatabase.OpenSince
		{
			get { return _OpenTime; }
		}
		#endregion  Explicit control of Open/close

		/// <summary>
		/// Closes the connection and resets all counters. Throws an exception
		/// if implicit otherwise unresolved transactions exist.
		/// </summary>
		public void Close()
		{
			// The connection is closed and the query counters are reset before any imbalance is
			// reported. A caller that catches this exception therefore gets a closed, reusable
			// connection. An explicit transaction still open is dropped.
			if (!this.Connected)
				return;
			// Every imbalance is gathered into one message; for example, 3 allocated and 2
			// released queries give 'Allocated queries: 3 returned: 2 '.
			String error = "";
			if (_QueriesAllocated!=_QueriesReleased)
				error += String.Format("Allocated queries: {0} returned: {1} ", _QueriesAllocated, _QueriesReleased);
			if (_QueriesOpened!=_QueriesClosed)
				error += String.Format("Opened queries: {0} Closed: {1}", _QueriesOpened, _QueriesClosed);
			if (this._ImplicitTransaction != null)
			{
				// A pending implicit read transaction is committed, not rolled back, and the
				// situation is still reported as an error.
				this._ImplicitTransaction.Commit();
				this._ImplicitTransaction = null;
				error += "Uncommited implicit transactions active";
			}
			this.DbConnection.Close();
			this._Transaction = null;
			// The counters reset on every close, so the balance check covers one open period;
			// _QueriesExecuted is reset but not compared.
			_QueriesAllocated = 0;
			_QueriesReleased = 0;
			_QueriesOpened = 0;
			_QueriesExecuted = 0;
			_QueriesClosed = 0;
			if (error.Length>0)
				throw new Exception(error);
		}

		#region GetQuery/ReleaseQuery
		/// <summary>
		/// Each call should be matched by ReleaseQuery. The subclass's CreateCommand decides which
		/// transaction, explicit or implicit, the returned command carries.
		/// </summary>
		public IQuery GetQuery()
		{
			EnsureConnected();
			_QueriesAllocated++;
			return CreateCommand();
		}

		public void ReleaseQuery(IQuery Query)
		{
			EnsureConnected();
			((AbstractIQueryImpl)Query).ReleaseCommand();
			_QueriesReleased++;
		}
		#endregion GetQuery/ReleaseQuery

		#region Dispose

		/// <summary>
		/// Repeated calls are harmless. If Close throws on unbalanced counters, the connection is
		/// already closed and _Disposed stays false, so a second call skips Close and goes on to
		/// dispose.
		/// </summary>
		public void  DisposeConnection()
		{
			if (_Disposed)
				return;
				
			if  (this.Connected)
				  this.Close();
			this.DbConnection.Dispose();
			_Disposed = true;
		}

		#endregion Dispose

		#endregion Explicit Methods of IDatabase

		#region Explicit IExecDatabase methods
		/// <summary>
		/// Uses the same allocation counter as GetQuery, so exec queries also count against
		/// StartTransaction and the balance check in Close.
		/// </summary>
		IExecQuery IDatabase.GetExecQuery()
		{
			EnsureConnected();
			_QueriesAllocated++;
			return CreateCommand();
		}

		void IDatabase.ReleaseExecQuery(IExecQuery Query)
		{
			EnsureConnected();
			((AbstractIQueryImpl)Query).ReleaseCommand();
			_QueriesReleased++;
		}

		void IDatabase.ReleaseCachedObjects()
		{
			throw new NotSupportedException();
		}


		#endregion Explicit IExecDatabase methods

		#region Explicit IDatabase methods needed by PersistenceMapper 

		bool IDatabase.TableExists(string tableName)
		{
			// StringCollection.Contains compares exactly, so the case must match what
			// AllTableNames returns; the empty pattern asks for every table.
			return this.AllTableNames("",false).Contains(tableName); 
		}
		#endregion Explicit IDatabase methods needed by PersistenceMapper 

		#region Implicit transaction methods and properties
		private int _Commits=0;
		private int _Rollbacks=0;
		private int _TransactionsStarted=0;
		#endregion Implicit transaction methods and properties

		/// <summary>
		/// _Disposed is checked first, so a disposed instance never asks the disposed connection
		/// for its state.
		/// </summary>
		public bool Connected{get{return _Disposed?false:(this.DbConnection.State == ConnectionState.Open);}}

		bool IDatabase.InTransaction{get{return _Transaction != null;}}

		#region Querymethods
		/// <summary>
		/// Incremented by AbstractIQueryImpl: opened after a successful IDataSet.Open, closed on
		/// each Close, executed after each successful ExecSql.
		/// </summary>
		internal int _QueriesExecuted=0;
		internal int _QueriesOpened=0;
		internal int _QueriesClosed=0;
		/// <summary>
		/// Changed only by the Get and Release methods here and reset by Close.
		/// </summary>
		private int _QueriesAllocated=0;
		private int _QueriesReleased=0;
		#endregion

		#region DB-Abstract methods and properties
		public abstract StringCollection AllTableNames(string pattern, bool systemTables);
		public abstract DataTable GetIndexDefsForTable(string tableName);
		public abstract System.Data.IDbConnection DbConnection{get;}
		/// <summary>
		/// At most one of the two transaction fields is set at a time, since each Begin method
		/// refuses while the other is set.
		/// </summary>
		private IDbTransaction _Transaction = null;
		internal IDbTransaction _ImplicitTransaction = null;

		protected abstract AbstractIQueryImpl CreateCommand();
		/// <summary>
		/// Turns ':name' markers into the provider's parameter syntax; AbstractIQueryImpl calls it
		/// just before each reader or execute.
		/// </summary>
		protected internal abstract string HandleCommandParameters(string commandText, IDataParameterCollection parameters);
		public abstract bool SupportsDefaultColumnValues{get;}

		/// <summary>
		/// Splits text at the first ':'; the name runs over letters, digits and underscores. For
		/// 'a=:p_1 and b', head is 'a=', name is 'p_1' and tail is ' and b'. Any ':' counts,
		/// whatever surrounds it, and a ':' followed by no name character yields an empty name.
		/// </summary>
		protected bool FindFirstParam(string text, out string head, out string name, out string tail)
		{
			int Start;
			int Next;
			int Length;

			Start = text.IndexOf(':');
			if (Start == -1)
			{
				head = "";
				name = "";
				tail = text;
				return false;
			}
			Next = Start +1;
			Length = text.Length;
			while(Next < Length && 
				(char.IsLetterOrDigit(text[Next]) || text[Next]=='_'))
				Next++;
			head = text.Substring(0, Start);
			name = text.Substring(Start+1, Next-Start-1);
			tail = text.Substring(Next);
			return true;
		}

		/// <summary>
		/// Inlines each value as SQL text. Strings, Guid and Xml values are quoted with embedded
		/// quotes doubled, so O'Brien becomes 'O''Brien'. DateTime values use the invariant pattern
		/// yyyy-MM-dd HH:mm:ss.fff, and null or DBNull becomes NULL. Every other type uses
		/// ToString, which follows the current culture.
		/// </summary>
		protected string ConvertParametersToLiterals(string commandText,  IDataParameterCollection parameters)
		{
			string CurrentCommandText = commandText;
			string head;
			string name;
			string Result = "";
			// Each pass consumes the text up to and including one marker; once no ':' remains, the
			// remaining text is appended after the loop.
			while (this.FindFirstParam(CurrentCommandText, out head, out name, out CurrentCommandText))
			{
				string Converted;
				IDataParameter Param = (IDataParameter)parameters[name];
				if (Param.Value == null || Param.Value == DBNull.Value)
				{
					Converted = "NULL";
				}
				else if (Param.DbType == DbType.AnsiString || Param.DbType == DbType.String ||
					Param.DbType == DbType.AnsiStringFixedLength || Param.DbType == DbType.StringFixedLength ||
					Param.DbType == DbType.Guid || Param.DbType == DbType.Xml)
				{
					Converted = "'"+Param.Value.ToString().Replace("'", "''")+"'";
				}
				else if (Param.DbType == DbType.Date || Param.DbType == DbType.DateTime || Param.DbType == DbType.Time)
				{
					string DateText = Param.Value is DateTime
						? ((DateTime)Param.Value).ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture)
						: Convert.ToString(Param.Value, System.Globalization.CultureInfo.InvariantCulture);
					Converted = "'" + DateText.Replace("'", "''") + "'";
				}
				else
				{
					Converted = Param.Value.ToString();
				}
				Result += head + Converted;
			}
			return Result + CurrentCommandText;
		}

		protected string ConvertParametersToAtPrefix(string commandText, IDataParameterCollection parameters)
		{
			string CurrentCommandText = commandText;
			string head;
			string name;
			string Result = "";
			while (this.FindFirstParam(CurrentCommandText, out head, out name, out CurrentCommandText))
			{
				// Accepts a parameter registered as either 'name' or '@name' and renames it to the
				// '@' form in place so it matches the rewritten marker; a name used twice maps to
				// the same parameter.
				IDataParameter Param = (IDataParameter)(parameters.Contains(name) ? parameters[name] : parameters["@" + name]);
				if (!Param.ParameterName.StartsWith("@"))
					Param.ParameterName = "@" + Param.ParameterName;
				Result += head + "@" + name;
			}
			return Result + CurrentCommandText;			
		}

		/// <summary>
		/// Rewrites every marker to '?' and reorders the collection so the entry at position n
		/// belongs to the n-th marker. For markers :b then :a with parameters [a, b], b at index 1
		/// moves to 0, giving [b, a]; then a is found at 1, which is already the current position.
		/// </summary>
		protected string ConvertParametersToQuestionMarks(string commandText, IDataParameterCollection parameters)
		{
			int CurrentParam = 0;
			string CurrentCommandText = commandText;
			string head;
			string name;
			string Result = "";
			System.Collections.IList Parameters = parameters;
			while (this.FindFirstParam(CurrentCommandText, out head, out name, out CurrentCommandText))
			{
				int Index = parameters.IndexOf(name);
				if (Index == -1)
					throw new Exception(String.Format("Unable to find parameter {0} in the paramlist",name));
				// Rearrange the parameter set to comply with the position restriction
				// of RENVEREL based queries.
				if (Index != CurrentParam)
				{
					// An index below the current position means the parameter was already placed
					// for an earlier marker, so the same name appears twice; this throws because
					// every '?' needs its own entry.
					if (Index < CurrentParam)
						throw new Exception(String.Format("Parameter reused {0}",name));
					IDataParameter param = (IDataParameter) Parameters[Index];
					Parameters.RemoveAt(Index);
					parameters.Insert(CurrentParam, param);
				}

				CurrentParam += 1;
				Result += head + '?';
			}
			return Result + CurrentCommandText;	
		}

		protected IDbTransaction CurrentTransaction{get{return this._Transaction;}}
		protected IDbTransaction ImplicitTransaction{get{return _ImplicitTransaction;}}
		/// <summary>
		/// Used by AbstractIQueryImpl when a read needs a transaction and none is active; the
		/// configured fetch isolation level applies.
		/// </summary>
		internal IDbTransaction BeginImplicitTransaction()
		{
			EnsureConnected();
			if (_ImplicitTransaction != null)
				throw new InvalidOperationException(ResManager.GetString(typeof(AbstractIDatabaseImpl),"sImplicitReadTransactionInProgress"));
			if (_Transaction != null)
				throw new InvalidOperationException(ResManager.GetString(typeof(AbstractIDatabaseImpl),"sTransactionInProgress"));
			if (Config.FetchIsolationLevel != IsolationLevel.Unspecified)
				_ImplicitTransaction = this.DbConnection.BeginTransaction(Config.FetchIsolationLevel);
			else
				_ImplicitTransaction = this.DbConnection.BeginTransaction();
			return this._ImplicitTransaction;
		}

		/// <summary>
		/// Callers check InImplicitTransaction first; the read transaction is always committed, not
		/// rolled back.
		/// </summary>
		internal void EndImplicitTransaction()
		{
			EnsureConnected();
			this._ImplicitTransaction.Commit();
			_ImplicitTransaction = null;
		}

		public bool InTransaction{get{return _Transaction != null;}}
		public bool InImplicitTransaction{get{return _ImplicitTransaction != null;}}
		#endregion DB-abstract methods

		/// <summary>
		/// True only when a fetch isolation level is configured; subclasses may override it.
		/// </summary>
		public virtual bool AlwaysReadInTransactions{get{return Config.FetchIsolationLevel != IsolationLevel.Unspecified;}}
	}
	#endregion AbstractIDatabaseImpl

}
