/*
 * Wraps one provider command as a query that either reads rows through IDataSet or executes a
 * statement through IExecQuery. The SQL text is stored by AssignSqlText and converted through the
 * owning database's HandleCommandParameters only when the reader is created or ExecSql runs, so
 * parameters must be added before then. Opening may start an implicit read transaction on the
 * database, which InternalClose ends. The database's opened, closed and executed counters are
 * updated from here. Field values are read through DataRecordAdapter, which reads its column from
 * the reader's current row on each access.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Collections;

using Elrevia.Eco.Logging;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Persistence.Connection
{
	#region AbstractIQueryImpl
	/// <summary>
	/// Abstract class that implements both IDataSet and IQuery mechanisms needed by our 
	/// core persistence mechanisms
	/// </summary>
	public abstract class AbstractIQueryImpl : IQuery, IDataSet, IExecQuery, IQueryBase, IParameterized
	{
		#region Constructors
		/// <summary>
		/// Leaves the command and database unset; the InImplicitTransaction helper then reports
		/// false.
		/// </summary>
		protected AbstractIQueryImpl(){}

		public AbstractIQueryImpl(IDbCommand dbCommand, AbstractIDatabaseImpl connectionAdapter)
		{
			_DbCommand = dbCommand;
			_Database = connectionAdapter;
		}
		#endregion Constructors

		#region Explicit IDataSet members

		IField IDataSet.FieldByName(string fieldName)
		{
			// GetOrdinal resolves the name once; the adapter reads that column from whichever row
			// the reader is on when a property is accessed, so an adapter kept across Next returns
			// the new row's value.
			return new DataRecordAdapter(this.DataRecord.GetOrdinal(fieldName), this.DataRecord);
		}

		protected virtual void InternalClose()
		{
			// The finally commits a pending implicit read transaction even if closing the reader
			// throws; clearing the text and parameters readies the command for reuse.
			try 
			{
				ReleaseReader();
				this.DbCommand.CommandText = "";
				this.DbCommand.Parameters.Clear();
			}
			finally	
			{
				if (InImplicitTransaction)
					EndImplicitTransaction();
			}
		}

		public void Close()
		{
			// Counted before the close work. Closing a query that was never opened pushes the
			// closed count above the opened count, and the database's Close reports that.
			this._Database._QueriesClosed++;
			InternalClose();
		}

		public void Next()
		{
			// Eof is set only here: it becomes true once Read returns false.
			_Eof = !DataReader.Read();
		}

		void IDataSet.Open()
		{
			// An implicit transaction is started only when the database has no transaction of
			// either kind and wants reads in transactions; the command already exists, so its
			// Transaction is assigned here.
			bool NeedTransaction = !_Database.InTransaction && !_Database.InImplicitTransaction && _Database.AlwaysReadInTransactions;

			if (NeedTransaction)
				_DbCommand.Transaction = _Database.BeginImplicitTransaction(); 
			try 
			{
				CreateReader();
				// Moves onto the first row at once, so right after Open, Eof tells whether the
				// result is empty.
				Next();
				// Counted only after the reader opened and the first Read succeeded.
				_Database._QueriesOpened++;
			} 
			catch 
			{
				// The implicit transaction is ended here because the caller may never call Close
				// after a failed Open.
				if (InImplicitTransaction)
					EndImplicitTransaction();
				throw;
			}
		}

		/// <summary>
		/// Returns how many rows were actually advanced. With the reader on the second-to-last row,
		/// MoveBy(5) moves onto the last row, then past it, and returns 2; a distance of 0 returns
		/// 0.
		/// </summary>
		int IDataSet.MoveBy(int distance)
		{
			if (distance < 0)
				throw new ArgumentException();
			int moved = 0;
			for (int index = 0; index < distance; index++) 
			{
				if (this.Eof)
					break;
				Next();
				moved++;
			}
			return moved;
		}

		private bool _Eof = false;

		/// <summary>
		/// True if there is no unread data
		/// </summary>
		public bool Eof{get{return _Eof;}}

		int IDataSet.FieldCount{get{return this.DataRecord.FieldCount;}}

		IField IDataSet.this[int index]{get{return new DataRecordAdapter(index, DataRecord);}}
		#endregion Explicit IDataSet members

		#region Explicit IParameterized members
		void IParameterized.ClearParams()
		{
			this.DbCommand.Parameters.Clear();
		}

		/// <summary>
		/// Allows for access to existing paramters. Note the provider in the Create param method.
		/// </summary>
		public virtual IDataParameter ParamByName(string value)
		{
			// Returns the existing parameter with that exact name, or creates and adds one through
			// the provider's CreateParam, so repeated calls with one name share one parameter.
			if (this.DbCommand.Parameters.IndexOf(value) != -1)
				return (IDataParameter)this.DbCommand.Parameters[value];
			else
				return CreateParam(value);
		}
		#endregion Explicit IParameterized members

		#region Explicit IQueryBase methods

		void IQueryBase.AssignSqlText(string sql)
		{
			// Only stored; conversion to provider syntax happens at execute time.
			this._sql = sql;
		}

		string IQueryBase.SqlText
			{
				get{return this._sql;}
			}
		#endregion Explicit IQueryBase methods

		#region Methods needed by the AbstractIDatabaseImpl

		protected abstract IDataParameter CreateParam(string paramName);

		#endregion Methods needed by the AbstractIDatabaseImpl
	
		#region Batch methods
		/// <summary>
		/// Starts an sql-Batch
		/// </summary>
		public virtual void StartSqlBatch()
		{
		}

		/// <summary>
		/// Ends the current sql-Batch
		/// </summary>
		public virtual void EndSqlBatch()
		{
		}

		/// <summary>
		/// Called when the current sql-Batch fails.
		/// </summary>
		public virtual void FailSqlBatch()
		{
		}

		public virtual string GetParameterTypeDescription(IDataParameter p)
		{
			// Providers override this to add their own type details to the error message.
			return " (DbType: " + p.DbType +")";  
		}

		/// <summary>
		/// Builds the parameter dump for the error message. Values longer than 30 characters are
		/// cut; a 45-character string shows its first 30 characters, then '... (length=45)'.
		/// </summary>
		private void SQLLogDumpParamList(IList paramList, StringBuilder result)
		{
			foreach (IDataParameter Param in paramList)
			{
				result.Append(String.Format("\r\n {0}=", Param.ParameterName));
				if (Param.Value != null)
				{
					string TempParam = Param.Value.ToString();
					if (TempParam != null && TempParam.Length > 30)
					{
						 result.Append(TempParam.Substring(0, 30));
						result.Append(String.Format("... (length={0})", TempParam.Length));
					}
					else
						result.Append(Param.Value.ToString());
					result.Append(" (");
					result.Append(Param.Value.GetType().ToString());
					result.Append(")");
				}
				else
					result.Append("null");
				result.Append(" "+ GetParameterTypeDescription(Param));
			}
		}

		public virtual void ExecSql()
		{
			try 
			{
				// This is where we check whether the database is ADO.Net oe RENVEREL and do necessary conversions
				string ExecSql = _Database.HandleCommandParameters(_sql, this.DbCommand.Parameters);
				if (EcoLogSwitches.LogPMapper)
					Trace.WriteLine(ExecSql.Trim(), EcoTraceCategories.PMapper);
				// CommandText is assigned only when it differs; InternalClose empties it, so the
				// text is set again after a Close.
				if (ExecSql != this._DbCommand.CommandText)
					this.DbCommand.CommandText = ExecSql;
				_RowsAffected = this.DbCommand.ExecuteNonQuery();
				// Parameters are cleared only on success; after a failure they remain, so the
				// error message can list them.
				this.DbCommand.Parameters.Clear();
			}
			catch(Exception exception)
			{
				IList paramlist = this.DbCommand.Parameters;
				StringBuilder result = new StringBuilder();
				result.Append(ResManager.GetString(typeof(AbstractIDatabaseImpl),"sExecSQLError",new object[]{this.DbCommand.CommandText, paramlist.Count}));
				SQLLogDumpParamList(paramlist, result);
				result.Append("\r\n");
				result.Append(exception.Message);
				throw new DatabaseOperationFailedException(result.ToString(), exception);
			}
			// Reached only when execution did not throw.
			_Database._QueriesExecuted++;
		}

		int IExecQuery.RowsAffected{get{return this._RowsAffected;}}
		#endregion

		#region Private helpers
		/// <summary>
		/// Checks _Database for null because the protected constructor leaves it unset.
		/// </summary>
		private bool InImplicitTransaction
		{
			get
			{
				return this._Database != null && this._Database.InImplicitTransaction;
			}
		}
		#endregion

		#region Private Fields
		private int _RowsAffected = 0;
		private IDbCommand _DbCommand;
		private IDataReader _DataReader;
		private IDataRecord _DataRecord;

		private bool _ReaderOpen{get{return _DataReader != null;}}
		protected IDbCommand DbCommand{get{return _DbCommand;}}
		protected IDataRecord DataRecord{get{return _DataRecord;}}
		protected IDataReader DataReader{get{return _DataReader;}}
		#endregion Private Fields

		protected void EndImplicitTransaction()
		{
			this._Database.EndImplicitTransaction();
		}
		/// <summary>
		/// Used by the database's Release methods; afterwards the command field is null, so the
		/// query cannot run again.
		/// </summary>
		internal void ReleaseCommand()
		{
			InternalClose();
			this._DbCommand.Dispose();
			this._DbCommand = null;
		}

		private readonly AbstractIDatabaseImpl _Database;

		/// <summary>
		/// Two separate try blocks give two messages: a conversion failure quotes the original SQL,
		/// and an execution failure quotes the converted command text.
		/// </summary>
		protected virtual void CreateReader()
		{
			string ExecSql;
			try 
			{
				// This is where we check whether the database is ADO.Net oe RENVEREL and do necessary conversions
				ExecSql = _Database.HandleCommandParameters(this._sql, this.DbCommand.Parameters);
				if (ExecSql != this._DbCommand.CommandText)
					this.DbCommand.CommandText = ExecSql;
			}
			catch (Exception exception)
			{
				string error = ResManager.GetString(typeof(AbstractIDatabaseImpl),"sErrorHandlingSQL",new object[]{this._sql});
				error += "\r\n" + exception.Message;
				throw new DatabaseOperationFailedException(error, exception);
			}

			try 
			{
				_DataReader = DbCommand.ExecuteReader();
				// The reader also serves as the record that the IField adapters read from.
				_DataRecord = _DataReader;
			} 
			catch (Exception exception)
			{
				string error = ResManager.GetString(typeof(AbstractIDatabaseImpl),"sErrorExecutingSQL",new object[]{this.DbCommand.CommandText});
				error += "\r\n" + exception.Message;
				throw new DatabaseOperationFailedException(error, exception);
			}
		}

		protected void ReleaseReader()
		{
			if (_DataReader != null)
				_DataReader.Close();
			_DataReader = null;
			_DataRecord = null;
		}

		#region Internal Helper classes
		private string _sql;

		private class DataRecordAdapter:IField
		{
			private readonly int _FieldIndex;
			private readonly IDataRecord _DataRecord;
			#region Constructors
			public DataRecordAdapter(int fieldIndex, IDataRecord dataRecord)
			{
				_DataRecord = dataRecord;
				_FieldIndex = fieldIndex;
			}
			#endregion Constructors
			#region Explicit IField members
			bool IField.IsNull
			{
				get
				{
					return _DataRecord.IsDBNull(_FieldIndex);
				}
			}

			object IField.Value
			{
				get
				{
					return _DataRecord.GetValue(_FieldIndex);
				}
			}

			short IField.AsInt16
			{
				get
				{
					// Columns typed as decimal go through Decimal.ToInt16, which truncates any
					// fraction toward zero and throws OverflowException outside the Int16 range.
					if (_DataRecord.GetFieldType(_FieldIndex) == typeof(decimal))
					{
						return Decimal.ToInt16(_DataRecord.GetDecimal(_FieldIndex));
					}
					else
						return _DataRecord.GetInt16(_FieldIndex);
				}
			}

			int IField.AsInt32
			{
				get
				{
					if (_DataRecord.GetFieldType(_FieldIndex) == typeof(decimal))
					{
						return Decimal.ToInt32(_DataRecord.GetDecimal(_FieldIndex));
					}
					else
						return _DataRecord.GetInt32(_FieldIndex);
				}
			}
			#endregion Explicit members of IField

		}
		#endregion Internal Helper classes
	}
#endregion AbstractIQueryImpl
}
