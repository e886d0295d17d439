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
      object result;
      result = Value;
      return result;
    }

    public static double UnBox(object Boxed)
    {
      double result;
      result = (double) Boxed;
      return result;
    }

    public static Type MetaType()
    {
      Type result;
      result = typeof(double);
      return result;
    }
  }

  #endregion
}
