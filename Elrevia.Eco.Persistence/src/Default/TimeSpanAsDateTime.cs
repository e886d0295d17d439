/*
 * Maps TimeSpan attributes to a DATETIME column, using the baseTime shift inherited from
 * GenericTimeSpanMapper.
 */
namespace Elrevia.Eco.Persistence.Default
{
  public class TimeSpanAsDateTime : GenericTimeSpanMapper
  {
    // Methods
    public override string ColumnType(int length)
    {
      return "DATETIME";
    }
  }
}
