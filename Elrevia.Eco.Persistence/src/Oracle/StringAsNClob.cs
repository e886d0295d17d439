/*
 * Maps string attributes to an Oracle NCLOB column. Parameter handling matches StringAsClob,
 * including the Blob type and Clob subtype set on the RenverelParameter, and only the reported
 * column type differs.
 */
namespace Elrevia.Eco.Persistence.Oracle
{
  using System;
  using System.Data;

  using Elrevia.Data.Common;
  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Default;

  public sealed class StringAsNClob : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public string ColumnType(int length)
    {
      return "NCLOB";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      this.EnsureType(value, typeof(string));
      // The provider type is set after the value, for null too, and the parameter must be a
      // RenverelParameter.
      if (value == null)
      {
        parameter.Value = DBNull.Value;
      }
      else
      {
        string text1 = (string) value;
        // The text goes out as a char array, which is the same form ColumnToValue turns back into
        // a string.
        parameter.Value = text1.ToCharArray();
      }
      ((RenverelParameter) parameter).RenverelType = RenverelType.Blob;
      ((RenverelParameter) parameter).RenverelSubType = RenverelType.stHClob;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      // Strings need no parsing, so they take the normal value path directly.
      this.ValueToParameter(value, parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      this.EnsureType(columnValue, typeof(char[]));
      if (DBNull.Value.Equals(columnValue))
        return null;
      // An empty char array becomes an empty string, while only DBNull becomes null.
      return new string((char[]) columnValue);
    }
  }
}
