/*
 * Maps byte array attributes to an Oracle BLOB column through the RenverelParameter provider type.
 * Writes set the binary DbType and the provider's Blob type and subtype, then bind the array or
 * DBNull. Reads return the array, with DBNull turned into null. Text input is rejected, so values
 * supplied as strings cannot go through this mapping.
 */
namespace Elrevia.Eco.Persistence.Oracle
{
  using System;
  using System.Data;

  using Elrevia.Data.Common;
  using Elrevia.Eco.Globalization;
  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Default;

  public sealed class ByteArrayAsBlob : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public string ColumnType(int length)
    {
      return "BLOB";
    }

    /// <summary>
    /// No configured default applies here, and the modeled text is returned as it is.
    /// </summary>
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      this.EnsureType(value, typeof(byte[]));
      // The parameter must be a RenverelParameter, because any other IDataParameter makes the casts
      // below throw InvalidCastException.
      parameter.DbType = DbType.Binary;
      ((RenverelParameter) parameter).RenverelType = RenverelType.Blob;
      ((RenverelParameter) parameter).RenverelSubType = RenverelType.stHBlob;
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = (byte[]) value;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      // Always throws with a localized message, whatever string is passed, including null or
      // empty.
      throw new InvalidOperationException(ResManager.GetString(this, "sCannotConvertStringToByteArray"));
    }

    public override object ColumnToValue(object columnValue)
    {
      this.EnsureType(columnValue, typeof(byte[]));
      if (DBNull.Value.Equals(columnValue))
        return null;

      return columnValue;
    }
  }
}
