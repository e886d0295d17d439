namespace Elrevia.Eco.Internal
{
  using Elrevia.Delphi;

  /// <summary>
  /// Common base of the literal nodes; the value lives in the subclasses.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclLiteral : TBoldOclNode
  {
    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      V.VisitTBoldOclLiteral(this);
    }
  }

  /// <summary>
  /// A real literal such as 1.5; TBoldOclIntLiteral derives from it for whole numbers.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclNumericLiteral : TBoldOclLiteral
  {
    public double FloatValue;

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      V.VisitTBoldOclNumericLiteral(this);
    }
  }

  /// <summary>
  /// A string literal, written in single quotes in the expression.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclStrLiteral : TBoldOclLiteral
  {
    public string StrValue;

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      V.VisitTBoldOclStrLiteral(this);
    }
  }

  /// <summary>
  /// A collection literal: either a range (RangeStart..RangeStop) or a list of Elements.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOClCollectionLiteral : TBoldOclLiteral
  {
    public bool IsRange;
    public TBoldOclNode RangeStart;
    public TBoldOclNode RangeStop;
    public TBoldOclNodeList Elements;

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      V.VisitTBoldOclCollectionLiteral(this);
    }

    public override void ClearReferencedValues()
    {
      base.ClearReferencedValues();
      if (IsRange)
      {
        RangeStart.ClearReferencedValues();
        RangeStop.ClearReferencedValues();
      }
      else if (Elements != null)
        Elements.ClearReferencedValues();
    }
  }
}
