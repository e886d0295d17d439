/*
 * Maps model values to SQL Server columns for the SqlClient data provider, covering singles,
 * 64-bit integers, identity integers, booleans, bytes and GUIDs. Each mapping supplies the DDL
 * type, writes a model value or parsed string into a parameter through ValueToParameter, and
 * converts read values back, exchanging null and DBNull.Value in both directions. Two mappings
 * leave value generation to the database, one through an IDENTITY column and one through a newid()
 * default, and they refuse to write parameters at all. Only SingleAsFloat and Int64AsLongInteger
 * convert between model and column types; the others pass values through.
 */
namespace Elrevia.Eco.Persistence.SqlServer
{
  using System;
  using System.Data;
  using System.Data.SqlClient;

  using Elrevia.Data.Common;
  using Elrevia.Eco.Globalization;
  using Elrevia.Eco.Handles;
  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Connection;
  using Elrevia.Eco.Persistence.Default;

  public sealed class SingleAsFloat : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "FLOAT";}

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(Single));
      parameter.DbType = DbType.Double;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
      {
        // Widening Single to Double is exact, so 0.1f is sent as 0.100000001490116..., and
        // ColumnToValue narrows it back to 0.1f.
        parameter.Value = (double)((Single)value);
      }
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(Double));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return (Single)(Double)columnValue;
    }
  }

  /// <summary>
  /// REAL is single precision, so values go out and come back as Single with no conversion.
  /// </summary>
  public sealed class SingleAsReal : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) { return "REAL"; }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(Single));
      parameter.DbType = DbType.Single;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(Single));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }
  }

  public sealed class Int64AsLongInteger : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "NUMERIC(18,0)";}

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(Int64));
      parameter.DbType = DbType.Int64;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
      // The NUMERIC column is read as a Decimal. Its 18 whole digits always fit an Int64, so 42m
      // becomes 42L.
      EnsureType(columnValue, typeof(Decimal));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return (Int64)((Decimal)columnValue);
    }
  }

  public sealed class Int32AsAutoInc : AbstractNumericSingleColumnAttribute, IAutoIncAttributemapping, ISingleColumnAttributemapping
  {
    /// <summary>
    /// This always returns an empty string, regardless of the modeled value passed in.
    /// </summary>
    public override string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return "";
    }

    /// <summary>
    /// IDENTITY(1,1) has SQL Server number the rows itself, starting at 1 and adding 1 per row, so
    /// successive inserts get 1, 2 and 3.
    /// </summary>
    public string ColumnType(int length) {return "INTEGER IDENTITY(1,1)";}

    /// <summary>
    /// Values in this column come from the database, so writing one through a parameter always
    /// throws.
    /// </summary>
    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      throw new Exception(ResManager.GetString(this, "sDontCallInt32AsAutoIncValueToParameter"));
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      throw new Exception(ResManager.GetString(this, "sDontCallInt32AsAutoIncStringToParameter"));
    }

    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(Int32));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }

    /// <summary>
    /// The IDENTITY clause in ColumnType already makes the column auto-increment, and this method
    /// does nothing further.
    /// </summary>
    public void MakeColumnAutoInc(string tableName, string columnName, IDatabase database)
    {}
  }

  public sealed class BooleanAsBit : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "BIT";}

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      // A null or empty default becomes the string 0, the BIT value for false. Any other text,
      // such as 1, is returned as is.
      if(modeledValue == null || modeledValue.Length == 0)
        return 0.ToString();
      else
        return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(Boolean));
      parameter.DbType = DbType.Boolean;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(MappingUtils.ConvertStringToBoolean(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(Boolean));
      // DBNull.Value is a single shared instance, so the reference comparison finds it just as
      // Equals would.
      if (columnValue == DBNull.Value)
        return null;
      else
        return (Boolean)columnValue;
    }
  }

  public sealed class ByteAsTinyInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "TINYINT";}

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(Byte));
      // Unlike the RENVEREL mapping, the value goes out as DbType.Byte and comes back as a Byte,
      // with no Int16 step.
      parameter.DbType = DbType.Byte;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(MappingUtils.ConvertStringToByte(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(Byte));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }
  }

  public sealed class GuidAsUniqueIdentifier : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) { return "UNIQUEIDENTIFIER"; }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      // Both null and empty input give an empty string, and any other text is returned unchanged.
      if(modeledValue == null || modeledValue.Length == 0)
        return "";
      else
        return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(Guid));
      parameter.DbType = DbType.Guid;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      // new Guid throws ArgumentNullException for null and FormatException for text that is not in
      // a GUID format.
      ValueToParameter(new Guid(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(Guid));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }
  }

  public sealed class GuidAsUniqueIdentifierWithDefault : AbstractSingleColumnAttribute, IAutoIncAttributemapping, ISingleColumnAttributemapping
  {
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return "";
    }

    /// <summary>
    /// SQL Server fills the column with newid() when an insert leaves it out, so the database
    /// supplies the GUID.
    /// </summary>
    public string ColumnType(int length) {return "UNIQUEIDENTIFIER DEFAULT (newid())";}

    /// <summary>
    /// As with Int32AsAutoInc, writes are refused because the value comes from the column default.
    /// </summary>
    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      throw new Exception(ResManager.GetString(this, "sDontCallInt32AsAutoIncValueToParameter"));
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      throw new Exception(ResManager.GetString(this, "sDontCallInt32AsAutoIncStringToParameter"));
    }

    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(Guid));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }

    /// <summary>
    /// The newid() default in ColumnType already supplies the values, and nothing else is done
    /// here.
    /// </summary>
    public void MakeColumnAutoInc(string tableName, string columnName, IDatabase database)
    {}
  }
}
