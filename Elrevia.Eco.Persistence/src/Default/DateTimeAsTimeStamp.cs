/*
 * Maps DateTime attributes to a TIMESTAMP column and takes all value conversion from
 * GenericDateTimeMapper.
 */
namespace Elrevia.Eco.Persistence.Default
{
  public class DateTimeAsTimeStamp : GenericDateTimeMapper
  {
    // Methods
    public override string ColumnType(int length)
    {
      return "TIMESTAMP";
    }
  }
}
