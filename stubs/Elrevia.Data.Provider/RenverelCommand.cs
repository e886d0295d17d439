// Stands in for the Renverel ADO.NET data provider (Elrevia.Data.Provider), which no package registry serves.
// Only the members the project calls; the work is handed on to Npgsql, the PostgreSQL provider.
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Elrevia.Data.Common;
using Npgsql;

namespace Elrevia.Data.Provider
{
	/// <summary>
	/// An SQL command with positional '?' markers. Before it runs, each marker outside quoted text
	/// becomes a named parameter of the inner PostgreSQL command, and the first ParameterCount
	/// parameters go to it in order, with their values. Column types that the server it replaces
	/// takes and PostgreSQL does not are written in PostgreSQL's terms; text columns are read as
	/// char arrays.
	/// </summary>
	public sealed class RenverelCommand : IDbCommand
	{
		private readonly NpgsqlCommand inner = new NpgsqlCommand();
		private readonly RenverelParameterCollection parameters = new RenverelParameterCollection();
		private RenverelConnection connection;
		private IDbTransaction transaction;
		private string commandText = "";
		private short parameterCount;
		private IDataReader reader;

		// A column type after a column name: VARCHAR2(n), NUMBER, NUMBER(p,s), CLOB, NCLOB, BLOB.
		private static readonly Regex columnType = new Regex("(?<=(\\w|\")\\s+)(VARCHAR2|NUMBER|NCLOB|CLOB|BLOB)\\b");

		public RenverelCommand()
		{
		}

		public RenverelConnection Connection
		{
			get { return connection; }
			set
			{
				connection = value;
				inner.Connection = value == null ? null : value.Inner;
			}
		}

		IDbConnection IDbCommand.Connection
		{
			get { return connection; }
			set { Connection = (RenverelConnection)value; }
		}

		/// <summary>
		/// A transaction begun on a RenverelConnection.
		/// </summary>
		public IDbTransaction Transaction
		{
			get { return transaction; }
			set
			{
				transaction = value;
				inner.Transaction = (NpgsqlTransaction)value;
			}
		}

		public string CommandText
		{
			get { return commandText; }
			set { commandText = value == null ? "" : value; }
		}

		int IDbCommand.CommandTimeout
		{
			get { return inner.CommandTimeout; }
			set { inner.CommandTimeout = value; }
		}

		CommandType IDbCommand.CommandType
		{
			get { return inner.CommandType; }
			set { inner.CommandType = value; }
		}

		UpdateRowSource IDbCommand.UpdatedRowSource
		{
			get { return inner.UpdatedRowSource; }
			set { inner.UpdatedRowSource = value; }
		}

		/// <summary>
		/// How many of the parameters, from the first, the command hands on.
		/// </summary>
		public short ParameterCount
		{
			get { return parameterCount; }
			set { parameterCount = value; }
		}

		public RenverelParameterCollection Parameters
		{
			get { return parameters; }
		}

		IDataParameterCollection IDbCommand.Parameters
		{
			get { return parameters; }
		}

		IDbDataParameter IDbCommand.CreateParameter()
		{
			return new RenverelParameter();
		}

		public int ExecuteNonQuery()
		{
			HandOn();
			return inner.ExecuteNonQuery();
		}

		public IDataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public IDataReader ExecuteReader(CommandBehavior behavior)
		{
			HandOn();
			reader = new RenverelDataReader(inner.ExecuteReader(behavior));
			return reader;
		}

		object IDbCommand.ExecuteScalar()
		{
			HandOn();
			return inner.ExecuteScalar();
		}

		void IDbCommand.Prepare()
		{
			HandOn();
			inner.Prepare();
		}

		void IDbCommand.Cancel()
		{
			inner.Cancel();
		}

		/// <summary>
		/// Closes the reader of the last run, if it is still open.
		/// </summary>
		public void Close()
		{
			if (reader != null)
				reader.Close();
			reader = null;
		}

		public void Dispose()
		{
			Close();
			inner.Dispose();
		}

		/// <summary>
		/// Example: "a = ? and b = '?'" becomes "a = @p1 and b = '?'", with parameter 1 as p1.
		/// </summary>
		private void HandOn()
		{
			StringBuilder sql = new StringBuilder();
			int markers = 0;
			char quote = '\0';
			foreach (char c in commandText)
			{
				if (quote != '\0')
				{
					if (c == quote)
						quote = '\0';
					sql.Append(c);
				}
				else if (c == '\'' || c == '"')
				{
					quote = c;
					sql.Append(c);
				}
				else if (c == '?')
				{
					markers++;
					sql.Append("@p").Append(markers);
				}
				else
					sql.Append(c);
			}
			inner.CommandText = sql.ToString();
			if (Regex.IsMatch(commandText, "^\\s*(CREATE|ALTER)\\s+TABLE\\b", RegexOptions.IgnoreCase))
				inner.CommandText = columnType.Replace(inner.CommandText, PostgreSqlType);
			inner.Parameters.Clear();
			for (int i = 0; i < parameterCount; i++)
			{
				// The provider works the type out from the value; a missing value goes as a null.
				object value = parameters[i].Value;
				inner.Parameters.Add(new NpgsqlParameter("p" + (i + 1), value == null ? DBNull.Value : value));
			}
		}

		/// <summary>
		/// Example: "Name VARCHAR2(255), Part NUMBER(5,0), Notes CLOB" becomes
		/// "Name VARCHAR(255), Part NUMERIC(5,0), Notes TEXT".
		/// </summary>
		private static string PostgreSqlType(Match type)
		{
			switch (type.Value)
			{
				case "VARCHAR2": return "VARCHAR";
				case "NUMBER": return "NUMERIC";
				case "BLOB": return "BYTEA";
				default: return "TEXT";
			}
		}
	}
}
