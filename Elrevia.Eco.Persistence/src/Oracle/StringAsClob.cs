/*
 * Maps string attributes to an Oracle CLOB column through RenverelParameter. Writes send the text
 * as a char array with the provider's Blob type and Clob subtype. Reads expect a char array back
 * and rebuild the string, with null and DBNull mapped in both directions.
 */
namespace Elrevia.Eco.Persistence.Oracle
{
  using System;
  using System.Data;

  using Elrevia.Data.Common;
  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Default;

  public sealed class StringAsClob : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public string ColumnType(int length)
    {
      return "CLOB";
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
        // A string such as "abc" is sent as a three-element char array, the same form that
        // ColumnToValue expects when reading.
        parameter.Value = text1.ToCharArray();
      }
      ((RenverelParameter) parameter).RenverelType = RenverelType.Blob;
      ((RenverelParameter) parameter).RenverelSubType = RenverelType.stHClob;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      // The model value is already a string, so no parsing is needed before ValueToParameter.
      this.ValueToParameter(value, parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      this.EnsureType(columnValue, typeof(char[]));
      if (DBNull.Value.Equals(columnValue))
        return null;
      // A new string is built from the returned characters, so an empty array gives an empty
      // string rather than null.
      return new string((char[]) columnValue);
    }
  }
}
