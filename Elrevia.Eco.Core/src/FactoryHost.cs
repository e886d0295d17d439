namespace Elrevia.Eco.Internal
{
  using System.Collections;
  using Elrevia.Delphi;
  using Elrevia.Eco.Internal.Units;
  using Elrevia.Eco.ObjectRepresentation;

  /// <summary>
  /// One entry of a sort by orderby/orderdescending: the element (SortObj) with its sort key
  /// (SortArg).
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclEvaluator")]
  public class FactoryHost
  {
    public IElement SortArg;
    public IElement SortObj;

    public void Free()
    {
      TObjectHelper.Free(this);
    }
  }

  /// <summary>Orders sort entries by ascending key.</summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclEvaluator")]
  public class FirstComparer : IComparer
  {
    public int Compare(object x, object y)
    {
      return BoldOclEvaluator.CompareElements(((FactoryHost)x).SortArg, ((FactoryHost)y).SortArg);
    }
  }

  /// <summary>Orders sort entries by descending key.</summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclEvaluator")]
  public class SecondComparer : IComparer
  {
    public int Compare(object x, object y)
    {
      return BoldOclEvaluator.CompareElements(((FactoryHost)y).SortArg, ((FactoryHost)x).SortArg);
    }
  }
}
