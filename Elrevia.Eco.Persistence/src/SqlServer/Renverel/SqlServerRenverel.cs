/*
 * Maps model values to SQL Server columns for commands sent through the Elrevia Data Provider,
 * whose RenverelParameter carries its own type and subtype. Byte arrays go out as VarBinary with
 * the Image subtype, and strings go out as char arrays with the Text subtype. Reads turn char
 * arrays back into strings. TINYINT values travel as Int16 and are narrowed to Byte on read, and
 * nulls are exchanged as DBNull.Value in both directions.
 */
namespace Elrevia.Eco.Persistence.SqlServer.Renverel
{
  using System;
  using System.Data;

  using Elrevia.Data.Common;
  using Elrevia.Eco.Globalization;
  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Default;


  /// <summary>
  /// Sends byte arrays through the Elrevia Data Provider as VarBinary with the Image subtype.
  /// </summary>
  public sealed class ByteArrayAsImage : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "IMAGE";}

    /// <summary>
    /// The modeled default is returned unchanged.
    /// </summary>
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      // The casts below need a RenverelParameter and throw InvalidCastException for any other parameter
      // type.
      parameter.DbType = DbType.Binary;
      ((RenverelParameter) parameter).RenverelType = RenverelType.VarBinary;
      ((RenverelParameter) parameter).RenverelSubType = RenverelType.VarBinary_Image;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    /// <summary>
    /// A string cannot be turned into image data, so every call throws InvalidOperationException
    /// with a localized message.
    /// </summary>
    public void StringToParameter(string value, IDataParameter parameter)
    {
      throw new InvalidOperationException(ResManager.GetString(this, "sCannotConvertImageToString"));
    }

    public override Object ColumnToValue(Object columnValue)
    {
      // Only a byte array or DBNull is expected from the column, and the array is returned exactly
      // as read.
      EnsureType(columnValue, typeof(byte[]));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }
  }

  public sealed class StringAsText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "TEXT";}

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      // The value must be a string because it is cast to string before being split into a char
      // array.
      EnsureType(value, typeof(string));
      // The RENVEREL text types are set after this branch, so a null parameter is typed the same way as
      // a filled one.
      if(value == null)
      {
        parameter.Value = DBNull.Value;
      }
      else
      {
        parameter.Value = ((string) value).ToCharArray();
      }
      ((RenverelParameter) parameter).RenverelType = RenverelType.VarBinary;
      ((RenverelParameter) parameter).RenverelSubType = RenverelType.VarBinary_Text;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(value, parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
      // Reads expect a char array, mirroring the write side, and build a new string from it.
      EnsureType(columnValue, typeof(char[]));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return new string((char[]) columnValue);
    }
  }

  /// <summary>
  /// This mapping uses the same Text subtype as StringAsText; only the DDL type NTEXT differs.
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
      if (value == null)
      {
        parameter.Value = DBNull.Value;
      }
      else
      {
        parameter.Value = ((string)value).ToCharArray();
      }
      ((RenverelParameter)parameter).RenverelType = RenverelType.VarBinary;
      ((RenverelParameter)parameter).RenverelSubType = RenverelType.VarBinary_Text;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(value, parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(char[]));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return new string((char[])columnValue);
    }
  }

  public sealed class ByteAsTinyInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "TINYINT";}

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(Byte));
      // The Byte is sent with an Int16 parameter type, and reads expect Int16 as well.
      parameter.DbType = DbType.Int16;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(MappingUtils.ConvertStringToByte(value), parameter);
    }

    /// <summary>
    /// The column arrives as a boxed Int16 and is unboxed before narrowing. TINYINT holds 0 to 255,
    /// so 200 as an Int16 becomes 200 as a Byte.
    /// </summary>
    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(Int16));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return (Byte) (Int16) columnValue;
    }
  }
}
