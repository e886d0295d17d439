namespace Elrevia.Eco.Persistence.Default
{
  using Elrevia.Eco.Persistence.Configuration;

  /// <summary>
  /// Base of the single-column mappers of strings.
  /// </summary>
  public abstract class AbstractStringSingleColumnAttribute : AbstractSingleColumnAttribute
  {
    /// <summary>
    /// The modeled default is written as an SQL literal, so it is used unchanged; none gives "".
    /// </summary>
    public virtual string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      if (modeledValue == null)
        return "";
      return modeledValue;
    }
  }
}
