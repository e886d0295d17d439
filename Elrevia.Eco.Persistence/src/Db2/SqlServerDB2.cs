/*
 * Maps model values to DB2 columns for decimals, 64-bit integers, singles and strings. Each
 * mapping gives the column's DDL type, writes a model value into a command parameter, and turns a
 * value read from a column back into a model value. Writes store null as DBNull.Value, and reads
 * turn DBNull.Value back into null. StringToParameter parses its text through MappingUtils where a
 * conversion exists and then calls ValueToParameter, so both write paths set the parameter the
 * same way.
 */
namespace Elrevia.Eco.Persistence.Db2
{
  using System;
  using System.Data;

  using Elrevia.Data.Common;
  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Default;

  public sealed class DecimalAsDecimal : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    /// <summary>
    /// The precision is capped at 31 digits and the scale is fixed at 2. A length of 10 gives
    /// DECIMAL(10,2), and a length of 40 gives DECIMAL(31,2).
    /// </summary>
    public string ColumnType(int length)
    {return String.Format("DECIMAL({0:d},2)", Math.Min(length,31));}

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(Decimal));
      parameter.DbType = DbType.Decimal;
      if(value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
      ValueToParameter(MappingUtils.ConvertStringToDecimal(value), parameter);
    }

    /// <summary>
    /// A decimal column comes back as a boxed Decimal, which is returned as read.
    /// </summary>
    public override Object ColumnToValue(Object columnValue)
    {
      EnsureType(columnValue, typeof(Decimal));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }
  }

  public sealed class Int64AsLongInteger : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    /// <summary>
    /// NUMERIC(18,0) stores whole numbers of at most 18 digits, which is less than the 19 digits an
    /// Int64 can hold.
    /// </summary>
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
      // Because of the NUMERIC column type, the value is read back as a Decimal rather than an
      // Int64. With no fractional part and at most 18 digits, every stored value fits an Int64, so
      // 123456789012345678m becomes 123456789012345678L.
      EnsureType(columnValue, typeof(Decimal));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return (Int64)((Decimal)columnValue);
    }
  }

  public sealed class Int64AsBigInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "BIGINT";}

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
      // BIGINT is read back directly as an Int64, so no conversion is needed, unlike the NUMERIC
      // mapping above.
      EnsureType(columnValue, typeof(Int64));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }
  }

  public sealed class SingleAsFloat : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "FLOAT";}

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      // The parameter is typed Double to match FLOAT, but the value is passed on as given, with no
      // conversion to double here.
      parameter.DbType = DbType.Double;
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
      // Unboxing to Double only succeeds when the column comes back as a boxed double. Narrowing
      // then rounds to the nearest Single, so 0.1 read as a double returns 0.1f.
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return (Single)(Double)columnValue;
    }
  }

  /// <summary>
  /// Strings travel as RENVEREL text char arrays in both directions. With no type checks, a non-string
  /// value or a non-char[] column value throws InvalidCastException at the casts, and the parameter
  /// must be a RenverelParameter.
  /// </summary>
  public sealed class StringAsDbClob : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public string ColumnType(int length) {return "DBCLOB";}

    /// <summary>
    /// The modeled default is returned unchanged.
    /// </summary>
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
      // The RENVEREL VarBinary and Text settings come after this branch, so they apply whether or
      // not a value was given.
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

    /// <summary>
    /// The string is rebuilt from the char array, which reverses ValueToParameter, so a string
    /// round-trips unchanged.
    /// </summary>
    public override Object ColumnToValue(Object columnValue)
    {
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return new string((char[]) columnValue);
    }
  }
}
