/*
 * Maps DateTime attributes to an Oracle TIMESTAMP column, with the same logic as DateTimeAsDate
 * apart from the column type it reports. Model defaults left empty are filled from DefaultDateTime
 * and DateTimeFormat in the configuration. Values and parsed strings are bound as DbType.DateTime,
 * and DBNull is turned into null on reads and before IsEqual compares.
 */
namespace Elrevia.Eco.Persistence.Oracle
{
  using System;
  using System.Data;

  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Default;

  public sealed class DateTimeAsTimeStamp : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public string ColumnType(int length)
    {
      return "TIMESTAMP";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      // When no DateTimeFormat is configured, an empty default stays empty instead of being
      // formatted.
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

    /// <summary>
    /// Cast.
    /// </summary>
    /// <param name="columnValue">The column value.</param>
    /// <returns>Returns the given column's value.</returns>
    public override object ColumnToValue(object columnValue)
    {
      // Apart from the DBNull case, the column value is handed back without any conversion.
      this.EnsureType(columnValue, typeof(DateTime));
      if (DBNull.Value.Equals(columnValue))
        return null;
      return columnValue;
    }

    public override bool IsEqual(object value, object columnValue)
    {
      // Comparison happens after ColumnToValue, so DBNull is treated as null.
      return MappingUtils.DateTimeIsEqual(value, ColumnToValue(columnValue));
    }
  }
}
