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
      return Value;
    }

    public static bool UnBox(object Boxed)
    {
      return (bool) Boxed;
    }

    public static Type MetaType()
    {
      return typeof(bool);
    }
  }

  #endregion
}
