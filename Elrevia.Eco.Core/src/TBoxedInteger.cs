using System;

namespace Elrevia.Eco.Internal
{
  #region Types

  /// <summary>
  /// Boxes and unboxes int values and reports int as the boxed type.
  /// </summary>
  public class TBoxedInteger : TBoxed
  {
    public static object Box(int Value)
    {
      return Value;
    }

    public static int UnBox(object Boxed)
    {
      // Throws InvalidCastException unless Boxed is a boxed int.
      return (int) Boxed;
    }

    public static Type MetaType()
    {
      return typeof(int);
    }
  }

  #endregion
}
