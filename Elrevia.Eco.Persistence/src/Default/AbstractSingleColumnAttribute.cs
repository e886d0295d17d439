namespace Elrevia.Eco.Persistence.Default
{
  using System;

  using Elrevia.Eco.Globalization;

  /// <summary>
  /// Base of the attribute mappers that keep an attribute in one column. A subclass adds the column
  /// type and the conversions to and from the column.
  /// </summary>
  public abstract class AbstractSingleColumnAttribute
  {
    /// <summary>
    /// One column, so it takes the attribute's name unchanged.
    /// </summary>
    public virtual string ColumnName(string name)
    {
      return name;
    }

    /// <summary>
    /// Converts a value read from the column to the attribute's value; DBNull gives null.
    /// </summary>
    public abstract object ColumnToValue(object columnValue);

    /// <summary>
    /// Compares an attribute value with a column value after converting the column value, so a DBNull
    /// column equals a null value.
    /// </summary>
    public virtual bool IsEqual(object value, object columnValue)
    {
      return object.Equals(value, ColumnToValue(columnValue));
    }

    /// <summary>
    /// Throws when the value is neither null, DBNull nor of the expected type.
    /// </summary>
    protected void EnsureType(object value, Type expected)
    {
      if (value != null && !DBNull.Value.Equals(value) && !expected.IsInstanceOfType(value))
        throw new InvalidCastException(ResManager.GetString(this, "sEnsureTypeWrongType", expected, value.GetType()));
    }
  }
}
