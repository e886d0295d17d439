using System;

namespace Elrevia.Eco.Internal
{
  #region Types

  /// <summary>
  /// Boxing helpers for bool; UnBox throws if the object is not a boxed bool.
  /// </summary>
  public class TBoxedBoolean : TBoxed
  {
    public static object Box(bool Value)
    {
      object result;
      result = Value;
      return result;
    }

    public static bool UnBox(object Boxed)
    {
      bool result;
      result = (bool) Boxed;
      return result;
    }

    public static Type MetaType()
    {
      Type result;
      result = typeof(bool);
      return result;
    }
  }

  #endregion
}
