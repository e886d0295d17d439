/*
 * Pairs an OCL string with its parsed node tree, along with the evaluation context and bookkeeping
 * flags.
 */
namespace Elrevia.Eco.Internal
{
  using System.Diagnostics.CodeAnalysis;
  using Elrevia.Delphi;
  using Elrevia.Delphi.Units;
  using Elrevia.Eco.Collections;
  using Elrevia.Eco.UmlRt;
  using Elrevia.Eco.Ocl.Support;

  public class TBoldOclEntry
  {
    public string OclString;
    public TBoldOclVariableBinding SelfVar;
    public IEcoTypeSystem Model;
    public IClassifier Context;
    public bool firstSemanticPass;
    public bool EvaluatedOnce;
    public bool OwnedByDictionary;
    public TBoldOclNode Ocl;
    public bool UsedByOtherEvaluation;

    public TBoldOclEntry(string Str, TBoldOclNode OclNode)
    {
      // A new entry starts before its first semantic pass.
      firstSemanticPass = true;
      OclString = Str;
      Ocl = OclNode;
    }

    /// <summary>
    /// Both SelfVar and Ocl must be set; each drops only the values it does not own.
    /// </summary>
    public void ClearReferencedValues()
    {
      SelfVar.ClearReferencedValues();
      Ocl.ClearReferencedValues();
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }
  }
}
