using System;

namespace Elrevia.Eco.Internal
{
  #region Types

  /// <summary>
  /// Boxing helpers for int; UnBox throws if the object is not a boxed int.
  /// </summary>
  public class TBoxedInteger : TBoxed
  {
    public static object Box(int Value)
    {
      object result;
      result = Value;
      return result;
    }

    public static int UnBox(object Boxed)
    {
      int result;
      result = (int) Boxed;
      return result;
    }

    public static Type MetaType()
    {
      Type result;
      result = typeof(int);
      return result;
    }
  }

  #endregion
}
