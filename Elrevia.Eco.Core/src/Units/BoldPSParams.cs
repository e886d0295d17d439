/*
 * Wraps one null field of type TBoldPSParams in a private holder class. The static constructor
 * calls Initialize once, and Initialize does nothing, so touching the class has no further effect.
 */
namespace Elrevia.Eco.Internal.Units
{
  using Elrevia.Delphi;
  using System;
  #region Type Declarations
  public sealed class BoldPSParams
  {
    #region Private Types with possible inner classes
    private sealed class PsParamsHolder
    {
      #region Private Scope declarations
      private TBoldPSParams psParams = null;
      #endregion Private Scope declarations
    }
    #endregion Private Types with possible inner classes
    #region System Types with possible references to system scope
    static BoldPSParams() //Initialization part of unit
    {
      Initialize();
    }
    #endregion System Types with possible references to system scope
    public static void Initialize()
    {
    }
  }
  #endregion Type Declarations
}
