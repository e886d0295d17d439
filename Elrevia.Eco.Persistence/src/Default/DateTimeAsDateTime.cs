/*
 * Maps DateTime attributes to a DATETIME column and takes all value conversion from
 * GenericDateTimeMapper.
 */
namespace Elrevia.Eco.Persistence.Default
{
  public class DateTimeAsDateTime : GenericDateTimeMapper
  {
    // Methods
    public override string ColumnType(int length)
    {
      return "DATETIME";
    }
  }
}
