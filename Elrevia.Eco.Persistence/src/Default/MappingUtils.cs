namespace Elrevia.Eco.Persistence.Default
{
  using System;
  using System.Globalization;

  /// <summary>
  /// Conversions and comparisons shared by the attribute mappers. A string is read in the invariant
  /// culture; a null or empty string gives null, which the mappers write as DBNull.
  /// </summary>
  public sealed class MappingUtils
  {
    private MappingUtils()
    {
    }

    private static bool IsEmpty(string value)
    {
      return value == null || value.Length == 0;
    }

    public static object ConvertStringToBoolean(string value)
    {
      if (IsEmpty(value))
        return null;
      return Boolean.Parse(value);
    }

    public static object ConvertStringToByte(string value)
    {
      if (IsEmpty(value))
        return null;
      return Byte.Parse(value, CultureInfo.InvariantCulture);
    }

    public static object ConvertStringToDateTime(string value)
    {
      if (IsEmpty(value))
        return null;
      return DateTime.Parse(value, CultureInfo.InvariantCulture);
    }

    public static object ConvertStringToDecimal(string value)
    {
      if (IsEmpty(value))
        return null;
      return Decimal.Parse(value, CultureInfo.InvariantCulture);
    }

    public static object ConvertStringToDouble(string value)
    {
      if (IsEmpty(value))
        return null;
      return Double.Parse(value, CultureInfo.InvariantCulture);
    }

    public static object ConvertStringToInt16(string value)
    {
      if (IsEmpty(value))
        return null;
      return Int16.Parse(value, CultureInfo.InvariantCulture);
    }

    public static object ConvertStringToInt32(string value)
    {
      if (IsEmpty(value))
        return null;
      return Int32.Parse(value, CultureInfo.InvariantCulture);
    }

    public static object ConvertStringToInt64(string value)
    {
      if (IsEmpty(value))
        return null;
      return Int64.Parse(value, CultureInfo.InvariantCulture);
    }

    public static object ConvertStringToSingle(string value)
    {
      if (IsEmpty(value))
        return null;
      return Single.Parse(value, CultureInfo.InvariantCulture);
    }

    public static object ConvertStringToTimespan(string value)
    {
      if (IsEmpty(value))
        return null;
      return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Date columns keep fewer fractional digits than DateTime (some whole seconds only), so two
    /// times less than a second apart are equal. Null equals only null.
    /// </summary>
    public static bool DateTimeIsEqual(object value1, object value2)
    {
      if (value1 == null || value2 == null)
        return value1 == null && value2 == null;
      return Math.Abs(((DateTime)value1 - (DateTime)value2).Ticks) < TimeSpan.TicksPerSecond;
    }

    /// <summary>
    /// Spans are kept in date columns, so the same rule as DateTimeIsEqual applies.
    /// </summary>
    public static bool TimeSpanIsEqual(object value1, object value2)
    {
      if (value1 == null || value2 == null)
        return value1 == null && value2 == null;
      return Math.Abs(((TimeSpan)value1 - (TimeSpan)value2).Ticks) < TimeSpan.TicksPerSecond;
    }
  }
}
