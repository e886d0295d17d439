namespace Elrevia.Eco.Internal
{
  using Elrevia.Delphi;
  using Elrevia.Eco.Ocl.Support;
  using Elrevia.Eco.UmlRt;

  /// <summary>
  /// Access to a member (attribute or association end) of MemberOf, optionally qualified. A null
  /// MemberOf means the implicit variable. MemberMeta and MemberType are set by the semantic pass.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclMember : TBoldOclNode
  {
    public TBoldOclNode MemberOf;
    public string MemberName;
    public IStructuralFeature MemberMeta;
    public IOclType MemberType;
    public TBoldOclNodeList Qualifier;

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      V.VisitTBoldOclMember(this);
    }

    public override void ClearReferencedValues()
    {
      base.ClearReferencedValues();
      if (MemberOf != null)
        MemberOf.ClearReferencedValues();
      if (Qualifier != null)
        Qualifier.ClearReferencedValues();
    }

    /// <summary>
    /// A member is writable when it resolved to a feature that is not derived (a reverse-derived
    /// one can be written).
    /// </summary>
    public override bool IsReadOnly
    {
      get
      {
        if (MemberMeta == null)
          return true;
        return MemberMeta.EcoStructuralFeature.IsDerived && !MemberMeta.EcoStructuralFeature.IsReverseDerived;
      }
    }
  }

  /// <summary>
  /// Wraps a single value that is used where a collection is expected; evaluates to the child's
  /// value as a collection.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclLIstCoercion : TBoldOclNode
  {
    public TBoldOclNode Child;

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      V.VisitTBoldOclListCoercion(this);
    }

    public override void ClearReferencedValues()
    {
      base.ClearReferencedValues();
      if (Child != null)
        Child.ClearReferencedValues();
    }
  }
}
