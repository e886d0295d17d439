/*
 * Maps TimeSpan attributes to a TIMESTAMP column, using the baseTime shift inherited from
 * GenericTimeSpanMapper.
 */
namespace Elrevia.Eco.Persistence.Default
{
  public class TimeSpanAsTimeStamp : GenericTimeSpanMapper
  {
    // Methods
    public override string ColumnType(int length)
    {
      return "TIMESTAMP";
    }
  }
}
