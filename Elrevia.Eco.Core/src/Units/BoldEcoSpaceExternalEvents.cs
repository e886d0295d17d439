/*
 * Declares a unit-style static class whose static constructor calls an empty Initialize, and a
 * private nested holder type that keeps a subscription type field and an external event field with
 * default and null starting values.
 */
namespace Elrevia.Eco.Internal.Units
{
  using Elrevia.Delphi;
  using System;
  #region Type Declarations
  public sealed class BoldEcoSpaceExternalEvents
  {
    #region Private Types with possible inner classes
    private sealed class SubscriptionHolder
    {
      #region Private Scope declarations
      private TBoldEcoSpaceSubscriptionType subscriptionType = default;
      private TBoldEcoSpaceExternalEvent externalEvent = null;
      #endregion Private Scope declarations
    }
    #endregion Private Types with possible inner classes
    #region System Types with possible references to system scope
    /// <summary>
    /// Runs once before the first access to any static member, so an outside call to Initialize
    /// first triggers this constructor and its own Initialize call.
    /// </summary>
    static BoldEcoSpaceExternalEvents() //Initialization part of unit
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
