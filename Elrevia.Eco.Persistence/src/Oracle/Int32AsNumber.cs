/*
 * Maps int attributes to an Oracle NUMBER(10,0) column. Writes bind an int or DBNull, and strings
 * are parsed to int first. Reads expect a decimal from the provider.
 */
namespace Elrevia.Eco.Persistence.Oracle
{
  using System;
  using System.Data;

  using Elrevia.Eco.Persistence.Default;

  public sealed class Int32AsNumber : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public string ColumnType(int length)
    {
      return "NUMBER(10,0)";
    }

    public void ValueToParameter(
      object value, 
      IDataParameter parameter)
    {
      this.EnsureType(value, typeof(int));
      parameter.DbType = DbType.Int32;
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = (int) value;
    }

    public void StringToParameter(string value,IDataParameter parameter)
    {
      this.ValueToParameter(MappingUtils.ConvertStringToInt32(value), parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      this.EnsureType(columnValue, typeof(decimal));
      // After the DBNull case, Decimal.ToInt32 truncates toward zero, so 7.9 gives 7, and it
      // throws OverflowException for values outside the int range.
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return Decimal.ToInt32((decimal) columnValue);
    }
  }
}
