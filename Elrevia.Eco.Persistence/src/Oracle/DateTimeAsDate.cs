/*
 * Maps DateTime attributes to an Oracle DATE column, following the same steps as
 * GenericDateTimeMapper in a standalone sealed class. An empty default becomes the configured
 * DefaultDateTime text. Writes bind DbType.DateTime or DBNull, strings are parsed first, and reads
 * turn DBNull into null.
 */
namespace Elrevia.Eco.Persistence.Oracle
{
  using System;
  using System.Data;

  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Default;

  public sealed class DateTimeAsDate : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public string ColumnType(int length)
    {
      return "DATE";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      // Only a null or empty modeled default is replaced, and only when a DateTimeFormat is set;
      // DateTimeFormat must be non-null.
      if ((modeledValue == null) || (modeledValue.Length == 0))
      {
        if (sqlDatabaseConfig.DateTimeFormat.Length > 0)
          return sqlDatabaseConfig.DefaultDateTime.ToString(sqlDatabaseConfig.DateTimeFormat);
      }
      return modeledValue;
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      this.EnsureType(value, typeof(DateTime));
      parameter.DbType = DbType.DateTime;
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      this.ValueToParameter(MappingUtils.ConvertStringToDateTime(value), parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      this.EnsureType(columnValue, typeof(DateTime));
      if (DBNull.Value.Equals(columnValue))
        return null;
      // Apart from DBNull, the DateTime is returned as read, with no adjustment here.
      return columnValue;
    }

    public override bool IsEqual(object value, object columnValue)
    {
      // The model value is compared with the converted column value, so a DBNull column matches a
      // null model value.
      return MappingUtils.DateTimeIsEqual(value, ColumnToValue(columnValue));
    }
  }
}
