namespace Elrevia.Eco.Internal
{
  using Elrevia.Delphi;

  /// <summary>
  /// Base of the visitors over the OCL syntax tree (semantics, evaluation, light-weight node
  /// making). Each node's AcceptVisitor calls the Visit method for its own class; a visitor
  /// overrides the ones it handles and the others do nothing.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclVisitor
  {
    public virtual void VisitTBoldOclNode(TBoldOclNode N)
    {
    }

    public virtual void VisitTBoldOclListCoercion(TBoldOclLIstCoercion N)
    {
    }

    public virtual void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N)
    {
    }

    public virtual void VisitTBoldOclOperation(TBoldOclOperation N)
    {
    }

    public virtual void VisitTBoldOclIteration(TBoldOclIteration N)
    {
    }

    public virtual void VisitTBoldOclMember(TBoldOclMember N)
    {
    }

    public virtual void VisitTBoldOclLiteral(TBoldOclLiteral N)
    {
    }

    public virtual void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
    {
    }

    public virtual void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
    {
    }

    public virtual void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N)
    {
    }

    public virtual void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
    {
    }

    public virtual void VisitTBoldOclMomentLiteral(TBoldOclMomentLiteral N)
    {
    }

    public virtual void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
    {
    }

    public virtual void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
    {
    }

    public virtual void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
    {
    }

    public virtual void VisitTBoldOclVariableBinding(TBoldOclVariableBinding N)
    {
    }

    public virtual void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
    {
    }

    public virtual void VisitTBoldOclTypeNode(TBoldOclTypeNode N)
    {
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }
  }
}
