// Stands in for the Renverel ADO.NET data provider (Elrevia.Data.Provider), which no package registry serves.
// Only the members the project calls; the work is handed on to Npgsql, the PostgreSQL provider.
using System;
using System.ComponentModel;
using System.Data;
using Npgsql;

namespace Elrevia.Data.Provider
{
	/// <summary>
	/// A connection to the database. The connection string goes unchanged to the inner PostgreSQL
	/// connection, which does the connecting and the transactions.
	/// </summary>
	public class RenverelConnection : Component, IDbConnection, ICloneable
	{
		private readonly NpgsqlConnection inner = new NpgsqlConnection();
		private string connectionString = "";

		public RenverelConnection()
		{
		}

		public RenverelConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		internal NpgsqlConnection Inner
		{
			get { return inner; }
		}

		/// <summary>
		/// Kept as given, so a clone gets the same string even after the inner connection has hidden
		/// its password.
		/// </summary>
		[DefaultValue("")]
		public string ConnectionString
		{
			get { return connectionString; }
			set
			{
				connectionString = value == null ? "" : value;
				inner.ConnectionString = connectionString;
			}
		}

		int IDbConnection.ConnectionTimeout
		{
			get { return inner.ConnectionTimeout; }
		}

		string IDbConnection.Database
		{
			get { return inner.Database; }
		}

		[Browsable(false)]
		public ConnectionState State
		{
			get { return inner.State; }
		}

		public IDbTransaction BeginTransaction()
		{
			return inner.BeginTransaction();
		}

		public IDbTransaction BeginTransaction(IsolationLevel isolationLevel)
		{
			return inner.BeginTransaction(isolationLevel);
		}

		void IDbConnection.ChangeDatabase(string databaseName)
		{
			inner.ChangeDatabase(databaseName);
		}

		IDbCommand IDbConnection.CreateCommand()
		{
			RenverelCommand command = new RenverelCommand();
			command.Connection = this;
			return command;
		}

		public void Open()
		{
			inner.Open();
		}

		public void Close()
		{
			inner.Close();
		}

		/// <summary>
		/// A new, closed connection with the same connection string.
		/// </summary>
		public object Clone()
		{
			return new RenverelConnection(connectionString);
		}

		/// <summary>
		/// Answers questions about tables and indexes from the database's own catalog.
		/// </summary>
		public ISQLMetaData GetMetaData()
		{
			return new RenverelMetaData(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
