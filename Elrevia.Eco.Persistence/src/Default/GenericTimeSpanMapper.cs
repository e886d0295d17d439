/*
 * Stores TimeSpan attributes in a date-time column. Each span is added to a fixed baseTime on
 * write, and baseTime is subtracted again on read; subclasses supply only the column type. Strings
 * are parsed to TimeSpan and take the same path. Null maps to DBNull and back, and IsEqual
 * compares after the reverse conversion.
 */
namespace Elrevia.Eco.Persistence.Default
{
  using System;
  using System.Data;

  using Elrevia.Eco.Persistence.Configuration;

  public abstract class GenericTimeSpanMapper : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    /// <summary>
    /// Set once per instance and used in both directions, so stored values round-trip only while
    /// reads and writes use the same base. For example, a 2-hour span is written as baseTime plus 2
    /// hours and read back as 2 hours.
    /// </summary>
    private DateTime baseTime;

    public GenericTimeSpanMapper()
    {
      // The base must not change once data is stored, because reads subtract this same value.
      this.baseTime = DateTime.MinValue.AddYears(0x76e);
    }

    // Methods
    public abstract string ColumnType(int length);

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      this.EnsureType(value, typeof(TimeSpan));
      // The parameter is typed as DateTime because the database receives the shifted date, not a
      // span.
      parameter.DbType = DbType.DateTime;
      if (value == null)
      {
        parameter.Value = DBNull.Value;
      }
      else
      {
        TimeSpan timeSpan = (TimeSpan) value;
        parameter.Value = this.baseTime + timeSpan;
      }
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      this.ValueToParameter(MappingUtils.ConvertStringToTimespan(value), parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      this.EnsureType(columnValue, typeof(DateTime));
      if (DBNull.Value.Equals(columnValue))
        return null;
      DateTime dateTime1 = (DateTime) columnValue;
      // Subtracting two DateTimes gives a TimeSpan, which reverses the addition done in
      // ValueToParameter.
      return dateTime1 - this.baseTime;
    }

    public override bool IsEqual(object value, object columnValue)
    {
      return MappingUtils.TimeSpanIsEqual(value, ColumnToValue(columnValue));
    }
  }
}
