/*
 * Boxes char values as objects by implicit conversion; MetaType reports typeof(char), the runtime
 * type those boxes carry.
 */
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
      return Value;
    }

    public static Type MetaType()
    {
      return typeof(char);
    }
  }

  #endregion
}
