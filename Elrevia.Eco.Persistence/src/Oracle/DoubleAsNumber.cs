/*
 * Maps double attributes to an Oracle NUMBER column. Writes bind a double or DBNull, and strings
 * are parsed to double first. Reads expect a decimal from the provider and convert it back to
 * double.
 */
namespace Elrevia.Eco.Persistence.Oracle
{
  using System;
  using System.Data;

  using Elrevia.Eco.Persistence.Default;

  public sealed class DoubleAsNumber : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public string ColumnType(int length)
    {
      return "NUMBER";
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      this.EnsureType(value, typeof(double));
      parameter.DbType = DbType.Double;
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = (double) value;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      this.ValueToParameter(MappingUtils.ConvertStringToDouble(value), parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      this.EnsureType(columnValue, typeof(decimal));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return Decimal.ToDouble((decimal) columnValue);
    }
  }
}
