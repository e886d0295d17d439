/*
 * Turns an OCL condition into SQL in three passes over one node tree. TBoldSqlNodeMaker builds SQL
 * nodes from the light-weight OCL tree and shares one SQL binding per light-weight binding.
 * TBoldSqlNodeResolver then sets the system, class and member mappers on each node and looks up
 * each operation's symbol. TBoldSqlQueryGenerator then builds queries and WHERE fragments
 * bottom-up, reading the member mappers, symbols and class mappers the resolver set, so the
 * resolver must run first. Unsupported nodes, operations or members raise EcoException with
 * sNotImplemented.
 */
using System;
using System.Collections;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Translates the light-weight OCL tree of a condition into SQL nodes. Variables bound
	/// outside the expression (self and the external ones) are collected in SQLVarBindings;
	/// loop variables stay with their iterators.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodeMaker")]
	public class TBoldSqlNodeMaker : TBoldOLWNodeVisitor
	{
		internal TBoldOclCondition condition;
		internal TBoldSqlNode rootNode;
		internal TBoldSqlNode lastNode;
		internal TBoldSqlNodeList sqlVarBindings = new TBoldSqlNodeList();
		/// <summary>
		/// Keyed by the light-weight binding object, so a binding met as a binding node, a
		/// reference or a loop variable maps to one SQL node. Mappers and queries set later on that
		/// node are then seen by every reference to it.
		/// </summary>
		internal Hashtable bindings = new Hashtable();

		public TBoldSqlNodeMaker(TBoldOclCondition Condition)
		{
			condition = Condition;
		}

		public TBoldSqlNode RootNode
		{
			get
			{
				return rootNode;
			}
		}

		public TBoldSqlNodeList SQLVarBindings
		{
			get
			{
				return sqlVarBindings;
			}
		}

		public void Execute()
		{
			rootNode = Make(condition.RootNode);
		}

		TBoldSqlNode Make(TBoldOLWNode Node)
		{
			// Cleared so that a node type with no visit override leaves it null and is reported as
			// not implemented, instead of returning a node left over from an earlier visit.
			lastNode = null;
			Node.AcceptVisitor(this);
			if (lastNode == null)
				throw new EcoException(BoldCommonConst.sNotImplemented, new object[] {GetType().Name, Node.GetType().Name});
			return lastNode;
		}

		/// <summary>
		/// The SQL binding for a light-weight binding, the same one each time; a new binding that
		/// is not a loop variable joins SQLVarBindings.
		/// </summary>
		TBoldSqlVariableBinding BindingFor(TBoldOLWVariableBinding Binding, bool IsLoopVar)
		{
			TBoldSqlVariableBinding result = (TBoldSqlVariableBinding) bindings[Binding];
			if (result == null)
			{
				result = new TBoldSqlVariableBinding(Binding.VariableName, Binding.ClassIndex);
				bindings[Binding] = result;
				if (!IsLoopVar)
					sqlVarBindings.Add(result);
			}
			return result;
		}

		protected internal override void VisitTBoldOLWListCoercion(TBoldOLWListCoercion N)
		{
			lastNode = Make(N.Child);
		}

		protected internal override void VisitTBoldOLWOperation(TBoldOLWOperation N)
		{
			TBoldSqlOperation result = new TBoldSqlOperation(N.OperationName);
			for (int i = 0; i < N.Args.Count; i++)
				result.Args.Add(Make(N.Args[i]));
			// Assigned only after the arguments are made, because each nested Make call overwrites
			// lastNode.
			lastNode = result;
		}

		protected internal override void VisitTBoldOLWIteration(TBoldOLWIteration N)
		{
			TBoldSqlIteration result = new TBoldSqlIteration(N.OperationName, BindingFor(N.LoopVar, true));
			for (int i = 0; i < N.Args.Count; i++)
				result.Args.Add(Make(N.Args[i]));
			lastNode = result;
		}

		protected internal override void VisitTBoldOLWMember(TBoldOLWMember N)
		{
			lastNode = new TBoldSqlMember(N.MemberName, Make(N.MemberOf), N.IsBoolean);
		}

		protected internal override void VisitTBoldOLWStrLiteral(TBoldOLWStrLiteral N)
		{
			lastNode = new TBoldSqlLiteral(N.StrValue);
		}

		protected internal override void VisitTBoldOLWDateLiteral(TBoldOLWDateLiteral N)
		{
			lastNode = new TBoldSqlLiteral(N.DateValue);
		}

		protected internal override void VisitTBoldOLWTimeLiteral(TBoldOLWTimeLiteral N)
		{
			// A time is sent as a DateTime on the first day of the calendar, e.g. 13:30 becomes
			// 0001-01-01 13:30.
			lastNode = new TBoldSqlLiteral(DateTime.MinValue.Add(N.TimeValue));
		}

		protected internal override void VisitTBoldOLWFloatLiteral(TBoldOLWFloatLiteral N)
		{
			lastNode = new TBoldSqlLiteral(N.FloatValue);
		}

		protected internal override void VisitTBoldOLWIntLiteral(TBoldOLWIntLiteral N)
		{
			lastNode = new TBoldSqlLiteral(N.IntValue);
		}

		protected internal override void VisitTBoldOLWEnumLiteral(TBoldOLWEnumLiteral N)
		{
			// The enumeration value goes to SQL as its integer.
			lastNode = new TBoldSqlLiteral(N.Intvalue);
		}

		protected internal override void VisitTBoldOLWVariableBinding(TBoldOLWVariableBinding N)
		{
			lastNode = BindingFor(N, false);
		}

		protected internal override void VisitTBoldOLWVariableReference(TBoldOLWVariableReference N)
		{
			lastNode = new TBoldSqlVariableReference(BindingFor(N.VariableBinding, false));
		}

		protected internal override void VisitTBoldOLWTypeNode(TBoldOLWTypeNode N)
		{
			lastNode = new TBoldSqlTypeNode(N.ClassIndex);
		}
	}

	/// <summary>
	/// Ties the SQL nodes to the mappers: class mappers of types and variables, member mappers of
	/// members, and the SQL symbol of each operation.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodeResolver")]
	public class TBoldSqlNodeResolver : TBoldSqlNodeVisitor
	{
		internal TBoldSystemPersistenceMapper systemMapper;
		internal TBoldSqlNode rootNode;
		internal TBoldSqlNodeList variableBindings;

		public TBoldSqlNodeResolver(TBoldSystemPersistenceMapper SystemMapper, TBoldSqlNode RootNode, TBoldSqlNodeList VariableBindings)
		{
			systemMapper = SystemMapper;
			rootNode = RootNode;
			variableBindings = VariableBindings;
		}

		public void Execute()
		{
			// Bindings in the list get their mappers even when the tree never references them.
			for (int i = 0; i < variableBindings.Count; i++)
				variableBindings[i].AcceptVisitor(this);
			rootNode.AcceptVisitor(this);
		}

		TBoldObjectPersistenceMapper MapperForClass(int ClassIndex)
		{
			// A negative class index gives no mapper, which marks the node as a value rather than
			// objects.
			return ClassIndex < 0 ? null : systemMapper.ObjectPersistenceMappers[ClassIndex];
		}

		public override void VisitTBoldSqlOperation(TBoldSqlOperation N)
		{
			N.SystemMapper = systemMapper;
			for (int i = 0; i < N.Args.Count; i++)
				N.Args[i].AcceptVisitor(this);
			N.Symbol = TBoldSqlSymbolDictionary.SymbolByName(N.OperationName);
			if (N.Symbol == null)
				throw new EcoException(BoldCommonConst.sNotImplemented, new object[] {GetType().Name, N.OperationName});
			N.ObjectMapper = N.Symbol.ResolveObjectMapper(N);
		}

		/// <summary>
		/// The loop variable ranges over the elements of the collection, so it takes the
		/// collection's class mapper before the body is resolved.
		/// </summary>
		public override void VisitTBoldSqlIteration(TBoldSqlIteration N)
		{
			N.SystemMapper = systemMapper;
			// The collection is resolved first so that its class mapper exists to give to the loop
			// variable. The body's members then find their member mappers in that class.
			N.Args[0].AcceptVisitor(this);
			N.LoopVar.SystemMapper = systemMapper;
			N.LoopVar.ObjectMapper = N.Args[0].ObjectMapper;
			for (int i = 1; i < N.Args.Count; i++)
				N.Args[i].AcceptVisitor(this);
			N.Symbol = TBoldSqlSymbolDictionary.SymbolByName(N.OperationName);
			if (N.Symbol == null)
				throw new EcoException(BoldCommonConst.sNotImplemented, new object[] {GetType().Name, N.OperationName});
			N.ObjectMapper = N.Symbol.ResolveObjectMapper(N);
		}

		public override void VisitTBoldSqlMember(TBoldSqlMember N)
		{
			N.SystemMapper = systemMapper;
			N.MemberOf.AcceptVisitor(this);
			// The lookup uses the class mapper of MemberOf, so MemberOf must be resolved first; a
			// member of a value has no class mapper to look in.
			N.MemberMapper = N.MemberOf.ObjectMapper.MemberPersistenceMappers.get_MemberMapperByExpressionName(N.MemberName);
		}

		public override void VisitTBoldSqlLiteral(TBoldSqlLiteral N)
		{
			N.SystemMapper = systemMapper;
		}

		public override void VisitTBoldSqlTypeNode(TBoldSqlTypeNode N)
		{
			N.SystemMapper = systemMapper;
			N.ObjectMapper = MapperForClass(N.ClassIndex);
		}

		public override void VisitTBoldSqlVariableBinding(TBoldSqlVariableBinding N)
		{
			N.SystemMapper = systemMapper;
			// Keeps a mapper set earlier, such as the collection's class given to a loop variable,
			// when the binding is visited again through a reference.
			if (N.ObjectMapper == null)
				N.ObjectMapper = MapperForClass(N.ClassIndex);
		}

		public override void VisitTBoldSqlVariableReference(TBoldSqlVariableReference N)
		{
			N.SystemMapper = systemMapper;
			N.VariableBinding.AcceptVisitor(this);
			N.ObjectMapper = N.VariableBinding.ObjectMapper;
		}
	}

	/// <summary>
	/// Builds the conditions and queries bottom-up: arguments first, then the operation's
	/// symbol combines them. An iterator hands the query of its collection to its loop
	/// variable, so the body's conditions refer to that query's tables.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlQueryGenerator")]
	public class TBoldSqlQueryGenerator : TBoldSqlNodeVisitor
	{
		internal TBoldSQLNameSpace nameSpace;

		public TBoldSqlQueryGenerator(TBoldSQLNameSpace NameSpace)
		{
			nameSpace = NameSpace;
		}

		public override void VisitTBoldSqlOperation(TBoldSqlOperation N)
		{
			for (int i = 0; i < N.Args.Count; i++)
				N.Args[i].AcceptVisitor(this);
			// The symbol combines the arguments' fragments or queries into this node's own.
			N.Symbol.BuildWCFOrQuery(N, nameSpace);
		}

		public override void VisitTBoldSqlIteration(TBoldSqlIteration N)
		{
			N.Args[0].AcceptVisitor(this);
			// The query and fragment move off the collection node onto the loop variable, leaving
			// the collection with neither. Members of the loop variable inside the body are then
			// built on the collection's tables.
			N.LoopVar.Query = N.Args[0].RelinquishQuery();
			N.LoopVar.WCF = N.Args[0].RelinquishWCF();
			for (int i = 1; i < N.Args.Count; i++)
				N.Args[i].AcceptVisitor(this);
			N.Symbol.BuildWCFOrQuery(N, nameSpace);
		}

		/// <summary>
		/// A member of a variable with a query becomes its column in that query; a boolean
		/// member becomes the test that the column holds the true value.
		/// </summary>
		public override void VisitTBoldSqlMember(TBoldSqlMember N)
		{
			N.MemberOf.AcceptVisitor(this);
			TBoldSQLQuery ownerQuery = N.MemberOf.Query;
			// For a reference, the query lives on the binding it points to, not on the reference
			// node.
			if (N.MemberOf is TBoldSqlVariableReference)
				ownerQuery = ((TBoldSqlVariableReference) N.MemberOf).VariableBinding.Query;
			if (ownerQuery == null)
				throw new EcoException(BoldCommonConst.sNotImplemented, new object[] {GetType().Name, N.MemberName});
			// Adds the member's alias to the owner query when missing, joined to the main alias on
			// their key columns.
			TBoldSQLAliasReference alias = N.AliasReferenceForAlias(N.MemberMapper.Alias, ownerQuery, true);
			// Only the first column reference of the member mapper is used.
			TBoldSqlWCF column = new TBoldSQLWCFColumnRef(alias.GetColumnReference(N.MemberMapper.ColumnReferences[0].Column.SQLName));
			if (N.IsBoolean)
			{
				string trueString = N.MemberMapper.BooleanTrueString;
				// An empty true string compares the column with the integer 1; otherwise with the
				// string as a parameter, e.g. "T" gives (column = :P1) where P1 holds "T".
				TBoldSqlWCF trueValue = trueString == "" ? (TBoldSqlWCF) new TBoldSQLWCFInteger(1) : new TBoldSQLWCFString(trueString);
				column = new TBoldSQLWCFBinaryInfix(column, trueValue, "=");
			}
			N.WCF = column;
		}

		public override void VisitTBoldSqlLiteral(TBoldSqlLiteral N)
		{
			// The parameter's database type is chosen from the literal's value by DbTypeForValue.
			N.WCF = new TBoldSQLWCFParameter(N.Value, TBoldSQLQuery.DbTypeForValue(N.Value));
		}

		public override void VisitTBoldSqlVariableBinding(TBoldSqlVariableBinding N)
		{
			// Only a binding with a class mapper and no query yet starts one over its main table.
			// A loop variable already holds its collection's query and is skipped, and a value
			// binding gets none.
			if (!N.HasQuery && N.ObjectMapper != null)
				N.NewQuery(nameSpace);
		}
	}
}
