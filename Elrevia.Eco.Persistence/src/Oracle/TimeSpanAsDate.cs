/*
 * Stores TimeSpan attributes in an Oracle DATE column by shifting them onto a fixed baseTime, the
 * same scheme as GenericTimeSpanMapper in a standalone sealed class. Writes add the span to
 * baseTime and bind it as DbType.DateTime. Reads subtract baseTime again, and IsEqual compares
 * spans after that reverse step.
 */
namespace Elrevia.Eco.Persistence.Oracle
{
  using System;
  using System.Data;

  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Default;

  public sealed class TimeSpanAsDate : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    private DateTime baseTime;

    public TimeSpanAsDate()
    {
      // The base is fixed for each instance and must be the same on write and read. For example, a
      // 90-minute span is stored as baseTime plus 90 minutes and read back as 90 minutes.
      this.baseTime = DateTime.MinValue.AddYears(0x76e);
    }

    // Methods
    public string ColumnType(int length)
    {
      return "DATE";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      this.EnsureType(value, typeof(TimeSpan));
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
      // A stored date earlier than baseTime comes back as a negative span.
      return dateTime1 - this.baseTime;
    }

    public override bool IsEqual(object value, object columnValue)
    {
      return MappingUtils.TimeSpanIsEqual(value, ColumnToValue(columnValue));
    }
  }
}
