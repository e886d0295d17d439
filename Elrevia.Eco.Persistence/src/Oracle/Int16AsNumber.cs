/*
 * Maps short attributes to an Oracle NUMBER(5,0) column. Writes bind a short or DBNull, and
 * strings are parsed to short first. Reads accept a short, int, double or decimal from the
 * provider and narrow it to short through InternalToInt16.
 */
namespace Elrevia.Eco.Persistence.Oracle
{
  using System;
  using System.Data;

  using Elrevia.Eco.Globalization;
  using Elrevia.Eco.Persistence.Default;

  public sealed class Int16AsNumber : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public string ColumnType(int length)
    {
      return "NUMBER(5,0)";
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      this.EnsureType(value, typeof(short));
      parameter.DbType = DbType.Int16;
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = (short) value;
    }

    public void StringToParameter(string value,IDataParameter parameter)
    {
      this.ValueToParameter(MappingUtils.ConvertStringToInt16(value), parameter);
    }

    /// <summary>
    /// Doubles and decimals are rounded with Math.Round's default to-even rule, so 2.5 gives 2 and
    /// 3.5 gives 4. Any other type throws with a localized message that names the value.
    /// </summary>
    private short InternalToInt16(object b)
    {
      if (b is short)
        return (short) b;
      else if (b is int)
        return (short) ((int) b);
      else if (b is double)
        return (short) System.Math.Round((double) b);
      else if (b is decimal)
        return (short) Math.Round((decimal) b);
      else
        throw new Exception(ResManager.GetString(this, "sInt16AsNumber_CannotConvert", b.ToString()));
    }

    public override object ColumnToValue(object columnValue)
    {
      // Null and DBNull are filtered out here, so InternalToInt16 never receives them on this
      // path.
      if (columnValue == null || columnValue == DBNull.Value)
        return null;
      return InternalToInt16(columnValue);
    }
  }
}
