/*
 * Maps string attributes to an Oracle VARCHAR2 column sized from the model length. Strings are
 * bound as DbType.String and read back unchanged, with null and DBNull mapped in both directions.
 */
namespace Elrevia.Eco.Persistence.Oracle
{
  using System;
  using System.Data;

  using Elrevia.Eco.Persistence.Default;

  public sealed class StringAsVarChar2 : AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping
  {
    // Methods
    public string ColumnType(int length)
    {
      // The length is written as a plain integer, so 50 gives VARCHAR2(50); nothing here checks
      // that values fit within it.
      return string.Format("VARCHAR2({0:d})", length);
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      this.EnsureType(value, typeof(string));
      parameter.DbType = DbType.String;
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = (string) value;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      this.ValueToParameter(value, parameter);
    }

    /// <summary>
    /// Cast.
    /// </summary>
    /// <param name="columnValue">The column value.</param>
    /// <returns>Returns the given column's value.</returns>
    public override object ColumnToValue(object columnValue)
    {
      // DBNull becomes null, so the model sees a missing string instead of DBNull.
      this.EnsureType(columnValue, typeof(string));
      if (DBNull.Value.Equals(columnValue))
        return null;

      return columnValue;
    }
  }
}
