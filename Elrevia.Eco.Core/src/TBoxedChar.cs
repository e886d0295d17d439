using System;

namespace Elrevia.Eco.Internal
{
  #region Types

  /// <summary>
  /// Boxing helpers for char.
  /// </summary>
  public class TBoxedChar : TBoxed
  {
    public static object Box(char Value)
    {
      object result;
      result = Value;
      return result;
    }

    public static Type MetaType()
    {
      Type result;
      result = typeof(char);
      return result;
    }
  }

  #endregion
}
