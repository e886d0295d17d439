using System;

namespace Elrevia.Eco.Internal
{
  #region Types

  /// <summary>
  /// Boxing helpers for TimeSpan; UnBox throws if the object is not a boxed TimeSpan.
  /// </summary>
  public class TBoxedTimeSpan : TBoxed
  {
    public static object Box(TimeSpan Value)
    {
      object result;
      result = Value;
      return result;
    }

    public static TimeSpan UnBox(object Boxed)
    {
      TimeSpan result;
      result = (TimeSpan) Boxed;
      return result;
    }
  }

  #endregion
}
