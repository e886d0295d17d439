/*
 * Holds the DateTime mapping shared by single-column attributes, and subclasses supply only the
 * SQL column type. Values are bound to a command parameter as DbType.DateTime, with null turned
 * into DBNull. Strings are parsed to DateTime first. Column values come back unchanged, except
 * that DBNull becomes null, and IsEqual relies on this.
 */
namespace Elrevia.Eco.Persistence.Default
{
  using System;
  using System.Data;

  using Elrevia.Eco.Persistence.Configuration;

  public abstract class GenericDateTimeMapper : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public abstract string ColumnType(int length);

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      // A null or empty modeled default is replaced by the configured DefaultDateTime, formatted
      // with DateTimeFormat. DateTimeFormat must be non-null, because its Length is read.
      if ((modeledValue == null) || (modeledValue.Length == 0))
      {
        if (sqlDatabaseConfig.DateTimeFormat.Length > 0)
          return sqlDatabaseConfig.DefaultDateTime.ToString(sqlDatabaseConfig.DateTimeFormat);
      }
      // A non-empty modeled value passes through unchanged. So does any value when no format is
      // configured, which means null or empty can come back.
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
      return columnValue;
    }

    public override bool IsEqual(object value, object columnValue)
    {
      // The column value is converted first, so a DBNull column compares as null against the model
      // value.
      return MappingUtils.DateTimeIsEqual(value, ColumnToValue(columnValue));
    }
  }
}
