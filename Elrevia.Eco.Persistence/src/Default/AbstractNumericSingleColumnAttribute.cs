namespace Elrevia.Eco.Persistence.Default
{
  using Elrevia.Eco.Persistence.Configuration;

  /// <summary>
  /// Base of the single-column mappers of numbers.
  /// </summary>
  public abstract class AbstractNumericSingleColumnAttribute : AbstractSingleColumnAttribute
  {
    /// <summary>
    /// The modeled default is already a number in SQL, so it is used unchanged; none gives "".
    /// </summary>
    public virtual string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      if (modeledValue == null)
        return "";
      return modeledValue;
    }
  }
}
