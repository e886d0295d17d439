/*
 * Provides a static test that decides whether a model feature is a persistent inner-link
 * association end, alongside a private holder for a node maker field and the same empty Initialize
 * hook run by the static constructor.
 */
namespace Elrevia.Eco.Internal.Units
{
  using Elrevia.Delphi;
  using System;
  #region Type Declarations
  public sealed class BoldOclLightWeightNodeMaker
  {
    #region Private Types with possible inner classes
    private sealed class NodeMakerHolder
    {
      #region Private Scope declarations
      private TBoldOLWNodeMaker nodeMaker = null;
      #endregion Private Scope declarations
    }
    #endregion Private Types with possible inner classes
    #region System Types with possible references to system scope
    static BoldOclLightWeightNodeMaker() //Initialization part of unit
    {
      Initialize();
    }
    #endregion System Types with possible references to system scope
    /// <summary>
    /// Checks three things in order: the feature must be an association end, its kind must be
    /// InnerLink, and the result is then the Persistent flag of the main end's EcoAssociationEnd.
    /// An attribute, or an end of any other kind, yields false, and a null feature throws
    /// NullReferenceException.
    /// </summary>
    internal static Boolean IsPersistentAssociationEnd(Elrevia.Eco.UmlRt.IStructuralFeature feature)
    {
      Boolean result = false;
      if (feature.FeatureType == Elrevia.Eco.UmlRt.FeatureType.AssociationEnd)
        if (((Elrevia.Eco.UmlRt.IAssociationEnd)feature).AssociationEndKind == Elrevia.Eco.UmlRt.AssociationEndKind.InnerLink)
          result = ((Elrevia.Eco.UmlRt.IAssociationEnd)(feature)).EcoAssociationEnd.MainAssociationEnd.EcoAssociationEnd.Persistent;
      return result;
    }
    public static void Initialize()
    {
    }
  }
  #endregion Type Declarations
}
