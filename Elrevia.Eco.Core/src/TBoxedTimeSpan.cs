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
      return Value;
    }

    public static TimeSpan UnBox(object Boxed)
    {
      return (TimeSpan) Boxed;
    }
  }

  #endregion
}
