/*
 * Maps binary and large text values to SQL Server IMAGE, TEXT and NTEXT columns for commands built
 * with System.Data.SqlClient. Each mapping sets the provider-specific SqlDbType, so the parameter
 * must be a SqlParameter or the cast throws InvalidCastException. Values pass through without
 * conversion. Null is written as DBNull.Value, and DBNull.Value is read back as null.
 */
namespace Elrevia.Eco.Persistence.SqlServer.SqlClient
{
  using System;
  using System.Data;
  using System.Data.SqlClient;

  using Elrevia.Eco.Globalization;
  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Default;

  public sealed class ByteArrayAsImage : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "IMAGE";}

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      // DbType is set first because setting SqlDbType afterwards replaces the VarBinary type that
      // DbType.Binary maps to. The reverse order would lose the Image type.
      parameter.DbType = DbType.Binary;
      ((SqlParameter) parameter).SqlDbType = SqlDbType.Image;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      // Image data has no string form, so this always throws.
      throw new InvalidOperationException(ResManager.GetString(this, "sCannotConvertImageToString"));
    }

    /// <summary>
    /// No type check is made on read, and whatever the reader returns is passed back.
    /// </summary>
    public override Object ColumnToValue(Object columnValue)
    {
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }
  }

  /// <summary>
  /// SqlClient takes the string itself, with no char array conversion as in the RENVEREL mapping.
  /// </summary>
  public sealed class StringAsText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "TEXT";}

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(string));
      ((SqlParameter) parameter).SqlDbType = SqlDbType.Text;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(value, parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
      // SqlClient returns TEXT and NTEXT columns as strings, so reads need no conversion.
      EnsureType(columnValue, typeof(string));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }
  }

  /// <summary>
  /// This mapping matches StringAsText except that the column and parameter use the Unicode NText
  /// type.
  /// </summary>
  public sealed class StringAsNText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) { return "NTEXT"; }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(string));
      ((SqlParameter)parameter).SqlDbType = SqlDbType.NText;
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(value, parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(string));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }
  }
}
