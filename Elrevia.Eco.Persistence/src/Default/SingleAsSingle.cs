/*
 * Maps float attributes to a FLOAT column. Writes bind the boxed float under DbType.Double, with
 * null as DBNull, and strings are parsed to float first. Reads return the column value unchanged,
 * except that DBNull becomes null.
 */
namespace Elrevia.Eco.Persistence.Default
{
  using System;
  using System.Data;

  public sealed class SingleAsSingle : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public string ColumnType(int length)
    {
      return "FLOAT";
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      this.EnsureType(value, typeof(float));
      parameter.DbType = DbType.Double;
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      this.ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      // Reads expect the provider to return a float here, not a double.
      this.EnsureType(columnValue, typeof(float));
      if (DBNull.Value.Equals(columnValue))
        return null;
      return columnValue;
    }
  }
}
