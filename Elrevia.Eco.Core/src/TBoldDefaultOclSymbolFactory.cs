/*
 * Fills a TBoldOcl with operations by calling InstallOperation with one new operation object each,
 * in a fixed order. Some classes serve several operators or functions: the loops create one
 * instance per name and hand that name to the constructor, so one class covers, for example, all
 * five boolean operators.
 */
namespace Elrevia.Eco.Internal
{
  using Elrevia.Delphi;

  /// <summary>
  /// Installs the core's OCL operations, and the operators the grammar names, in a new OCL
  /// service.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public static class TBoldDefaultOclSymbolFactory
  {
    /// <summary>
    /// Nothing here guards against a second call; each call creates a fresh set of operation
    /// objects and installs them again.
    /// </summary>
    public static void InstallSymbols(TBoldOcl Ocl)
    {
      // collection operations and iterators
      Ocl.InstallOperation(new OclOperation21());
      Ocl.InstallOperation(new CollectOperation());
      Ocl.InstallOperation(new AsSequenceOperation());
      Ocl.InstallOperation(new AsBagOperation());
      Ocl.InstallOperation(new AsSetOperation());
      Ocl.InstallOperation(new AppendOperation());
      Ocl.InstallOperation(new OclOperation28());
      Ocl.InstallOperation(new OclOperation29());
      Ocl.InstallOperation(new AtOperation());
      Ocl.InstallOperation(new FirstOperation());
      Ocl.InstallOperation(new LastOperation());
      Ocl.InstallOperation(new OclOperation33());
      Ocl.InstallOperation(new OclOperation35());
      Ocl.InstallOperation(new SelectOperation());
      Ocl.InstallOperation(new SizeOperation());
      Ocl.InstallOperation(new NotEmptyOperation());
      // values and types
      Ocl.InstallOperation(new AsStringOperation());
      Ocl.InstallOperation(new OclOperation37());
      Ocl.InstallOperation(new OclOperation38());
      Ocl.InstallOperation(new AttributesOperation());
      Ocl.InstallOperation(new AssociationEndsOperation());
      Ocl.InstallOperation(new OclOperation41());
      Ocl.InstallOperation(new AllSuperTypesOperation());
      Ocl.InstallOperation(new AllSubClassesOperation());
      Ocl.InstallOperation(new AllInstancesOperation());
      Ocl.InstallOperation(new AllLoadedObjectsOperation());
      Ocl.InstallOperation(new EmptyListOperation());
      Ocl.InstallOperation(new OclOperation47());
      Ocl.InstallOperation(new OclIsKindOfOperation());
      Ocl.InstallOperation(new OclIsTypeOfOperation());
      Ocl.InstallOperation(new ObjectOclOperation());
      Ocl.InstallOperation(new CollectionOclOperation());
      Ocl.InstallOperation(new TBOS_Constraints());
      Ocl.InstallOperation(new ElementOclOperation());
      Ocl.InstallOperation(new FormatDateTimeOperation());
      Ocl.InstallOperation(new IsNullOperation());
      Ocl.InstallOperation(new ExternalIdOperation());
      // One NumberOperation per name; abs, floor and round also exist as SQL symbols (TBSS_Abs,
      // TBSS_Floor, TBSS_Round), whose default names are these same strings.
      foreach (string name in new string[] { "abs", "floor", "round" })
        Ocl.InstallOperation(new NumberOperation(name));
      // operators
      Ocl.InstallOperation(new IfOperation());
      // The SQL symbols TBSS_and, TBSS_or, TBSS_xor, TBSS_implies and TBSS_not are registered
      // under these same five names.
      foreach (string name in new string[] { "and", "or", "xor", "implies", "not" })
        Ocl.InstallOperation(new BooleanOperation(name));
      // = and <> are two EqualityOperation instances, kept apart from the ordering comparisons
      // below.
      Ocl.InstallOperation(new EqualityOperation("="));
      Ocl.InstallOperation(new EqualityOperation("<>"));
      foreach (string name in new string[] { "<", ">", "<=", ">=" })
        Ocl.InstallOperation(new ComparisonOperation(name));
      // Division with / is not in this loop; it gets its own DivideOperation below.
      foreach (string name in new string[] { "+", "-", "*", "div", "mod" })
        Ocl.InstallOperation(new ArithmeticOperation(name));
      Ocl.InstallOperation(new DivideOperation());
      // The unary minus is a separate class from the binary "-" installed in the arithmetic loop,
      // so "-" is registered twice.
      Ocl.InstallOperation(new UnaryMinusOperation());
      Ocl.InstallOperation(new SqlLikeOperation());
    }
  }
}
