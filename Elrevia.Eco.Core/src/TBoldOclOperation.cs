namespace Elrevia.Eco.Internal
{
  using Elrevia.Delphi;
  using Elrevia.Eco.Ocl.Support;

  /// <summary>
  /// Which iterator an iteration node runs; the evaluator seeds and collects its result by it.
  /// </summary>
  public enum TBoldOCLIteratorSpecifier
  {
    OclAny,
    OclOne,
    OclCollect,
    OclExists,
    OclForAll,
    OclUnique,
    OclOrderBy,
    OclOrderDescending
  }

  /// <summary>
  /// An operation call, an infix or prefix operator, or if-then-else. Args[0] is the receiver;
  /// a null Args[0] means the implicit variable. Symbol is the operation chosen by the semantic
  /// pass.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclOperation : TBoldOclNode
  {
    public string OperationName;
    public TBoldOclNodeList Args;
    public IOclOperation Symbol;

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      V.VisitTBoldOclOperation(this);
    }

    public override void ClearReferencedValues()
    {
      base.ClearReferencedValues();
      if (Args != null)
        Args.ClearReferencedValues();
    }

    /// <summary>
    /// The operation decides from the read-only state of its arguments.
    /// </summary>
    public override bool IsReadOnly
    {
      get
      {
        if (Symbol == null)
          return true;
        bool[] argsReadOnly = new bool[Args.Count()];
        for (int i = 0; i < argsReadOnly.Length; i++)
          argsReadOnly[i] = Args[i] == null || Args[i].IsReadOnly;
        return Symbol.ResultIsReadOnly(argsReadOnly);
      }
    }
  }

  /// <summary>
  /// An iterator call such as x->orderby(v | body): Args[0] is the source, Args[1] the body, and
  /// LoopVar the variable bound to each element (null until the semantic pass names one).
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclIteration : TBoldOclOperation
  {
    public TBoldOclVariableBinding LoopVar;
    public TBoldOCLIteratorSpecifier IteratorSpecifier;

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      V.VisitTBoldOclIteration(this);
    }

    public override void ClearReferencedValues()
    {
      base.ClearReferencedValues();
      if (LoopVar != null)
        LoopVar.ClearReferencedValues();
    }
  }
}
