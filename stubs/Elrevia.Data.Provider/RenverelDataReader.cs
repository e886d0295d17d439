// Stands in for the Renverel ADO.NET data provider (Elrevia.Data.Provider), which no package registry serves.
// Only what the project reads; the rows come from Npgsql, the PostgreSQL provider.
using System;
using System.Data;
using Npgsql;

namespace Elrevia.Data.Provider
{
	/// <summary>
	/// The rows of a command, as the provider it replaces gives them: the value of a text column
	/// (a CLOB or NCLOB of the server it replaces) is a char array; every other value is the
	/// PostgreSQL provider's own.
	/// </summary>
	internal sealed class RenverelDataReader : IDataReader
	{
		private readonly NpgsqlDataReader inner;

		internal RenverelDataReader(NpgsqlDataReader inner)
		{
			this.inner = inner;
		}

		private bool IsText(int i)
		{
			return inner.GetDataTypeName(i) == "text";
		}

		public object GetValue(int i)
		{
			return IsText(i) && !inner.IsDBNull(i) ? inner.GetString(i).ToCharArray() : inner.GetValue(i);
		}

		public Type GetFieldType(int i)
		{
			return IsText(i) ? typeof(char[]) : inner.GetFieldType(i);
		}

		public int GetValues(object[] values)
		{
			int count = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < count; i++)
				values[i] = GetValue(i);
			return count;
		}

		public object this[int i] { get { return GetValue(i); } }
		public object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public int FieldCount { get { return inner.FieldCount; } }
		public int Depth { get { return inner.Depth; } }
		public bool IsClosed { get { return inner.IsClosed; } }
		public int RecordsAffected { get { return inner.RecordsAffected; } }
		public bool Read() { return inner.Read(); }
		public bool NextResult() { return inner.NextResult(); }
		public void Close() { inner.Close(); }
		public void Dispose() { inner.Dispose(); }
		public DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
		public bool IsDBNull(int i) { return inner.IsDBNull(i); }
		public string GetName(int i) { return inner.GetName(i); }
		public int GetOrdinal(string name) { return inner.GetOrdinal(name); }
		public string GetDataTypeName(int i) { return inner.GetDataTypeName(i); }
		public bool GetBoolean(int i) { return inner.GetBoolean(i); }
		public byte GetByte(int i) { return inner.GetByte(i); }
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(i, fieldOffset, buffer, bufferOffset, length); }
		public char GetChar(int i) { return inner.GetChar(i); }
		public long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(i, fieldOffset, buffer, bufferOffset, length); }
		public IDataReader GetData(int i) { return inner.GetData(i); }
		public DateTime GetDateTime(int i) { return inner.GetDateTime(i); }
		public decimal GetDecimal(int i) { return inner.GetDecimal(i); }
		public double GetDouble(int i) { return inner.GetDouble(i); }
		public float GetFloat(int i) { return inner.GetFloat(i); }
		public Guid GetGuid(int i) { return inner.GetGuid(i); }
		public short GetInt16(int i) { return inner.GetInt16(i); }
		public int GetInt32(int i) { return inner.GetInt32(i); }
		public long GetInt64(int i) { return inner.GetInt64(i); }
		public string GetString(int i) { return inner.GetString(i); }
	}
}
