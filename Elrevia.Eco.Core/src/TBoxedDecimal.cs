/*
 * Boxes decimal values as objects by implicit conversion; MetaType reports typeof(decimal), the
 * runtime type those boxes carry.
 */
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
      return Value;
    }

    public static Type MetaType()
    {
      return typeof(decimal);
    }
  }

  #endregion
}
