/*
 * Keeps a private holder with one null field typed as the OCL parser core backend, and runs the
 * empty Initialize hook from a static constructor the first time the class is touched.
 */
namespace Elrevia.Eco.Internal.Units
{
  using Elrevia.Delphi;
  using System;
  #region Type Declarations
  public sealed class BoldOclParserCoreBackend
  {
    #region Private Types with possible inner classes
    private sealed class ParserBackendHolder
    {
      #region Private Scope declarations
      private TBoldOclParserCoreBackend parserBackend = null;
      #endregion Private Scope declarations
    }
    #endregion Private Types with possible inner classes
    #region System Types with possible references to system scope
    static BoldOclParserCoreBackend() //Initialization part of unit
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
