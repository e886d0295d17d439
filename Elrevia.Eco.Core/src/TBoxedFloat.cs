using System;

namespace Elrevia.Eco.Internal
{
  #region Types

  /// <summary>
  /// Boxing helpers for double; UnBox throws if the object is not a boxed double.
  /// </summary>
  public class TBoxedFloat : TBoxed
  {
    public static object Box(double Value)
    {
      return Value;
    }

    public static double UnBox(object Boxed)
    {
      return (double) Boxed;
    }

    public static Type MetaType()
    {
      return typeof(double);
    }
  }

  #endregion
}
