using System;

namespace Elrevia.Eco.Internal
{
  #region Types

  /// <summary>
  /// Boxing helpers for decimal.
  /// </summary>
  public class TBoxedDecimal : TBoxed
  {
    public static object Box(decimal Value)
    {
      object result;
      result = Value;
      return result;
    }

    public static Type MetaType()
    {
      Type result;
      result = typeof(decimal);
      return result;
    }
  }

  #endregion
}
