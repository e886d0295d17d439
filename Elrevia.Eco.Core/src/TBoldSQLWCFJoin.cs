/*
 * Builds a join condition for generated SQL that compares two column references for equality.
 */
namespace Elrevia.Eco.Internal
{
  using System.Diagnostics.CodeAnalysis;
  using Elrevia.Delphi;
  using Elrevia.Delphi.Units;
  using Elrevia.Eco;
  using Elrevia.Eco.Collections;
  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.ObjectRepresentation;
  using Elrevia.Eco.Persistence;
  using Elrevia.Eco.Persistence.Connection;
  using Elrevia.Eco.Services;

  public class TBoldSQLWCFJoin : TBoldSqlWCF
  {
    internal TBoldSQLColumnReference LeftColumn;
    internal TBoldSQLColumnReference RightColumn;

    public TBoldSQLWCFJoin(TBoldSQLColumnReference ColumnRef1, TBoldSQLColumnReference ColumnRef2)
    {
      LeftColumn = ColumnRef1;
      RightColumn = ColumnRef2;
    }

    public override string GetAsString(TBoldSQLQuery Query)
    {
      // Renders as the two prefixed column names joined by = with no surrounding spaces, left
      // column first.
      return LeftColumn.PrefixedColumnName + "=" + RightColumn.PrefixedColumnName;
    }
  }
}
