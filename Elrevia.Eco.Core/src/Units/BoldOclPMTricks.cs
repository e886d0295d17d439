/*
 * Holds no state: the class has only a static constructor that calls Initialize once, and
 * Initialize itself has an empty body.
 */
namespace Elrevia.Eco.Internal.Units
{
  using Elrevia.Delphi;
  using System;
  #region Type Declarations
  public sealed class BoldOclPMTricks
  {
    #region System Types with possible references to system scope
    static BoldOclPMTricks() //Initialization part of unit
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
