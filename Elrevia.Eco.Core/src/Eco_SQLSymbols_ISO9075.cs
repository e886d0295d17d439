/*
 * Turns expression operators into SQL fragments: each symbol class fills the operation node's WCF
 * (a condition fragment) or Query from its arguments' fragments and queries, which it obtains
 * through RelinquishWCF and RelinquishQuery. Classes that only set Name or SQLName take their
 * build step from their base class. Iteration symbols expect the node to be a TBoldSqlIteration
 * and build on the loop variable's query.
 */
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Internal.Units;


namespace Elrevia.Eco.Internal
{
	public class TBSS_Divide : TBSS_BinarySymbol
	{
		public override string Name { get { return "/"; }}
	}
	public class TBSS_Less : TBSS_BinaryBooleanSymbol
	{
		public override string Name { get { return "<"; }}
	}
	public class TBSS_Greater : TBSS_BinaryBooleanSymbol
	{
		public override string Name { get { return ">"; }}
	}
	public class TBSS_LessEQ : TBSS_BinaryBooleanSymbol
	{
		public override string Name { get { return "<="; }}
	}
	public class TBSS_GreaterEQ : TBSS_BinaryBooleanSymbol
	{
		public override string Name { get { return ">="; }}
	}
	public class TBSS_Div : TBSS_PrefixBinarySymbol
	{

	}
	/// <summary>
	/// Emits SQLName in front of both arguments, keeping the order Args[0] then Args[1]. TBSS_Div
	/// and TBSS_Mod use this form.
	/// </summary>
	public class TBSS_PrefixBinarySymbol : TBSS_Symbol
	{
		public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			OperationNode.WCF = new TBoldSQLWCFBinaryPrefix(OperationNode.Args[0].RelinquishWCF(), OperationNode.Args[1].RelinquishWCF(), this.SQLName);
		}
	}
	public class TBSS_Mod : TBSS_PrefixBinarySymbol
	{

	}
	public class TBSS_or : TBSS_BinarySymbol
	{

	}

	public class TBSS_and : TBSS_BinarySymbol
	{

	}
	public class TBSS_xor : TBSS_BinarySymbol
	{

	}
	public class TBSS_implies : TBSS_BinarySymbol
	{
		public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			// Rewrites "a implies b" as "(NOT a) OR b", which is logically equivalent. For
			// example, when a is false the condition holds whatever b is.
			OperationNode.WCF = new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFUnaryPrefix(OperationNode.Args[0].RelinquishWCF(), "NOT"), OperationNode.Args[1].RelinquishWCF(), "OR");
		}
	}
	public class TBSS_not : TBSS_UnarySymbol
	{

	}
	public class TBSS_UnarySymbol : TBSS_Symbol
	{
		public class UnarySymbolFactory : Elrevia.Delphi.ClassReference
		{
			public static new UnarySymbolFactory Instance;

			/// <summary>
			/// Sets Instance first, then forces TBSS_UnarySymbol's static constructor to run, so
			/// that its static setup has happened before the factory is used.
			/// </summary>
			static UnarySymbolFactory()
			{
				Instance = new UnarySymbolFactory();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TBSS_UnarySymbol).TypeHandle);
			}

			public UnarySymbolFactory()
			{
				FInstanceTypeHandle = typeof(TBSS_UnarySymbol).TypeHandle;
			}

			public virtual object CreateInstance()
			{
				return new TBSS_UnarySymbol();
			}
		}

		public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			OperationNode.WCF = new TBoldSQLWCFUnaryPrefix(OperationNode.Args[0].RelinquishWCF(), this.SQLName);
		}
	}
	public class TBSS_UnaryMinus : TBSS_UnarySymbol
	{
		/// <summary>
		/// The generated SQL uses the plain "-" prefix, while Name uses "unary-" to tell this
		/// symbol apart by name.
		/// </summary>
		public override string SQLName { get { return "-"; }}
		public override string Name { get { return "unary-"; }}
	}
	public class TBSS_isNull : TBSS_Symbol
	{
		public override void  BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			// The condition is built before HasQuery is checked. When the argument brings its own
			// subquery, the IS NULL test goes inside that subquery and the result becomes an
			// EXISTS over it; otherwise the plain postfix test is used.
			TBoldSqlWCF WCF = new TBoldSQLWCFUnaryPostfix(OperationNode.Args[0].RelinquishWCF(), "IS NULL");
			if (OperationNode.Args[0].HasQuery)
			{
				OperationNode.Args[0].Query.AddWCF(WCF);
				TBoldSQLQuery Query = OperationNode.Args[0].RelinquishQuery();
				WCF = new TBoldSQLWCFExists(Query, Query.MainAlias);
			}
			OperationNode.WCF = WCF;

		}
	}
	public class TBSS_Size : TBSS_Symbol
	{
		public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			// The argument must supply a query, not a condition; that query is wrapped in a size
			// fragment.
			OperationNode.WCF = new TBoldSQLWCFSize(OperationNode.Args[0].RelinquishQuery());
		}
	}
	public class TBSS_Select : TBSS_Iteration
	{
		public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			// The loop variable's query becomes the result, and the condition in Args[1] is added
			// to it as a filter.
			TBoldSqlIteration IterationNode = (TBoldSqlIteration)OperationNode;
			IterationNode.Query = IterationNode.LoopVar.RelinquishQuery();
			IterationNode.Query.AddWCF(OperationNode.Args[1].RelinquishWCF());
		}
	}
	public class TBSS_Iteration : TBSS_Symbol
	{
		/// <summary>
		/// Iterations keep the element type of the iterated collection (Args[0]), so they reuse its
		/// object mapper.
		/// </summary>
		public override TBoldObjectPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
		{
			return OperationNode.Args[0].ObjectMapper;
		}

	}
	public class TBSS_reject : TBSS_Iteration
	{
		public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			TBoldSqlIteration IterationNode = (TBoldSqlIteration)OperationNode;
			IterationNode.Query = IterationNode.LoopVar.RelinquishQuery();
			// Same steps as select, but with the condition negated, so matching rows are dropped.
			IterationNode.Query.AddWCF(new TBoldSQLWCFUnaryPrefix(OperationNode.Args[1].RelinquishWCF(), "NOT"));
		}
	}
	public class TBSS_orderby : TBSS_Iteration
	{
		public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			// Ordering needs exactly one column, so a non-member argument or a member mapped to
			// zero or several columns throws.
			if (!(OperationNode.Args[1] is TBoldSqlMember))
				throw new EcoException(BoldPMConsts.sOrderByArgumentMustBeMember);
			TBoldSqlMember member = (TBoldSqlMember)OperationNode.Args[1];
			if (member.MemberMapper.ColumnReferences.Count != 1)
				throw new EcoException(BoldPMConsts.sOrderByArgumentMustHaveOneColumn);
			TBoldSqlVariableBinding IterateOver = ((TBoldSqlIteration)OperationNode).LoopVar;
			TBoldSQLQuery query = IterateOver.RelinquishQuery();
			// The member's column is looked up through an alias reference within the loop
			// variable's query, so ORDER BY refers to that query's table.
			TBoldSQLAliasReference aliasRef = OperationNode.AliasReferenceForAlias(member.MemberMapper.Alias, query, false);
			string columnName = member.MemberMapper.ColumnReferences[0].Column.SQLName;
			TBoldSQLColumnReference columnRef = (TBoldSQLColumnReference)aliasRef.GetColumnReference(columnName);
			query.AddColumnToOrderBy(columnRef);
			// Both WCF and Query are set: the loop variable's condition is passed on and the
			// ordered query becomes the result.
			OperationNode.WCF = IterateOver.RelinquishWCF();
			OperationNode.Query = query;
		}
	}
	public class TBSS_orderDescending : TBSS_Iteration
	{
		public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			// Always throws a not-implemented error naming this class.
			throw new EcoException(BoldCommonConst.sNotImplemented, new object[] {this.GetType().Name, "OrderbyDescending"});
		}
	}
	public class TBSS_AllInstances : TBSS_Symbol
	{
		public override TBoldObjectPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
		{
			return OperationNode.Args[0].ObjectMapper;
		}
		public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			// Starts a fresh query in the given namespace rather than building on an argument's
			// query.
			OperationNode.NewQuery(NameSpace);
		}

	}
}
