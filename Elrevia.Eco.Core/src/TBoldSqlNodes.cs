using System;
using System.Collections;
using System.Data;
using Elrevia.Delphi;
using Elrevia.Eco.DataRepresentation;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// A node of the OCL tree as translated to SQL. Generation leaves on each node either a
	/// condition fragment (WCF) or a whole query; a parent takes them over with RelinquishWCF and
	/// RelinquishQuery.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodes")]
	public abstract class TBoldSqlNode
	{
		internal TBoldSqlWCF wcf;
		internal TBoldSQLQuery query;
		internal TBoldObjectPersistenceMapper objectMapper;
		internal TBoldSystemPersistenceMapper systemMapper;

		public TBoldSqlWCF WCF
		{
			get
			{
				return wcf;
			}
			set
			{
				wcf = value;
			}
		}

		public TBoldSQLQuery Query
		{
			get
			{
				return query;
			}
			set
			{
				query = value;
			}
		}

		public bool HasQuery
		{
			get
			{
				return query != null;
			}
		}

		/// <summary>
		/// The class mapper of the objects the node stands for; null for a value.
		/// </summary>
		public TBoldObjectPersistenceMapper ObjectMapper
		{
			get
			{
				return objectMapper;
			}
			set
			{
				objectMapper = value;
			}
		}

		public TBoldSystemPersistenceMapper SystemMapper
		{
			get
			{
				return systemMapper;
			}
			set
			{
				systemMapper = value;
			}
		}

		public TBoldSqlWCF RelinquishWCF()
		{
			TBoldSqlWCF result = wcf;
			wcf = null;
			return result;
		}

		public TBoldSQLQuery RelinquishQuery()
		{
			TBoldSQLQuery result = query;
			query = null;
			return result;
		}

		/// <summary>
		/// Starts a query over the main table of the node's class.
		/// </summary>
		public void NewQuery(TBoldSQLNameSpace NameSpace)
		{
			query = new TBoldSQLQuery(TBoldSQLQueryMode.qmSelect, systemMapper.PSSystemDescription, systemMapper.SQLDataBaseConfig, NameSpace);
			query.AddAliasReference(objectMapper.MainAlias);
		}

		/// <summary>
		/// The reference to Alias in Query; an alias not yet in the query is added, joined to
		/// the query's main alias on their common key when JoinToMain is set.
		/// </summary>
		public TBoldSQLAliasReference AliasReferenceForAlias(TAliasDefinition Alias, TBoldSQLQuery Query, bool JoinToMain)
		{
			for (int i = 0; i < Query.Aliases.Count; i++)
			{
				if (Query.Aliases[i].AliasDefinition == Alias)
					return Query.Aliases[i];
			}
			TBoldSQLAliasReference main = Query.MainAlias;
			TBoldSQLAliasReference result = Query.AddAliasReference(Alias);
			TKeyJoinPair pair = main == null || !JoinToMain ? null : main.AliasDefinition.FindJoinKey(Alias);
			if (pair != null)
			{
				for (int i = 0; i < pair.Key1.KeyColumns.Count; i++)
					Query.AddJoin(main.GetColumnReference(pair.Key1.KeyColumns[i].Column.SQLName), result.GetColumnReference(pair.Key2.KeyColumns[i].Column.SQLName));
			}
			return result;
		}

		public abstract void AcceptVisitor(TBoldSqlNodeVisitor Visitor);
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodes")]
	public class TBoldSqlNodeList
	{
		internal ArrayList items = new ArrayList();

		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		public TBoldSqlNode this[int index]
		{
			get
			{
				return (TBoldSqlNode) items[index];
			}
		}

		public void Add(TBoldSqlNode Node)
		{
			items.Add(Node);
		}
	}

	/// <summary>
	/// An operation with its arguments, the receiver first; Symbol says how it is written.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodes")]
	public class TBoldSqlOperation : TBoldSqlNode
	{
		internal string operationName;
		internal TBoldSqlNodeList args = new TBoldSqlNodeList();
		internal TBSS_Symbol symbol;

		public TBoldSqlOperation(string OperationName)
		{
			operationName = OperationName;
		}

		public string OperationName
		{
			get
			{
				return operationName;
			}
		}

		public TBoldSqlNodeList Args
		{
			get
			{
				return args;
			}
		}

		public TBSS_Symbol Symbol
		{
			get
			{
				return symbol;
			}
			set
			{
				symbol = value;
			}
		}

		public override void AcceptVisitor(TBoldSqlNodeVisitor Visitor)
		{
			Visitor.VisitTBoldSqlOperation(this);
		}
	}

	/// <summary>
	/// An iterator: Args[0] the collection, Args[1] the body over LoopVar.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodes")]
	public class TBoldSqlIteration : TBoldSqlOperation
	{
		internal TBoldSqlVariableBinding loopVar;

		public TBoldSqlIteration(string OperationName, TBoldSqlVariableBinding LoopVar) :
				base(OperationName)
		{
			loopVar = LoopVar;
		}

		public TBoldSqlVariableBinding LoopVar
		{
			get
			{
				return loopVar;
			}
		}

		public override void AcceptVisitor(TBoldSqlNodeVisitor Visitor)
		{
			Visitor.VisitTBoldSqlIteration(this);
		}
	}

	/// <summary>
	/// A member of MemberOf; the resolver finds its member mapper.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodes")]
	public class TBoldSqlMember : TBoldSqlNode
	{
		internal string memberName;
		internal TBoldSqlNode memberOf;
		internal bool isBoolean;
		internal TBoldMemberPersistenceMapper memberMapper;

		public TBoldSqlMember(string MemberName, TBoldSqlNode MemberOf, bool IsBoolean)
		{
			memberName = MemberName;
			memberOf = MemberOf;
			isBoolean = IsBoolean;
		}

		public string MemberName
		{
			get
			{
				return memberName;
			}
		}

		public TBoldSqlNode MemberOf
		{
			get
			{
				return memberOf;
			}
		}

		public bool IsBoolean
		{
			get
			{
				return isBoolean;
			}
		}

		public TBoldMemberPersistenceMapper MemberMapper
		{
			get
			{
				return memberMapper;
			}
			set
			{
				memberMapper = value;
			}
		}

		public override void AcceptVisitor(TBoldSqlNodeVisitor Visitor)
		{
			Visitor.VisitTBoldSqlMember(this);
		}
	}

	/// <summary>
	/// A constant (string, number, date, time or enumeration value); it goes to SQL as a
	/// parameter.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodes")]
	public class TBoldSqlLiteral : TBoldSqlNode
	{
		internal object value;

		public TBoldSqlLiteral(object Value)
		{
			value = Value;
		}

		public object Value
		{
			get
			{
				return value;
			}
		}

		public override void AcceptVisitor(TBoldSqlNodeVisitor Visitor)
		{
			Visitor.VisitTBoldSqlLiteral(this);
		}
	}

	/// <summary>
	/// A class named in the expression, as in "Person.allInstances".
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodes")]
	public class TBoldSqlTypeNode : TBoldSqlNode
	{
		internal int classIndex;

		public TBoldSqlTypeNode(int ClassIndex)
		{
			classIndex = ClassIndex;
		}

		public int ClassIndex
		{
			get
			{
				return classIndex;
			}
		}

		public override void AcceptVisitor(TBoldSqlNodeVisitor Visitor)
		{
			Visitor.VisitTBoldSqlTypeNode(this);
		}
	}

	/// <summary>
	/// A variable: self and external variables, or the loop variable of an iterator. Context
	/// holds the ids a variable stands for.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodes")]
	public class TBoldSqlVariableBinding : TBoldSqlNode
	{
		internal string variableName;
		internal int classIndex;
		internal ObjectIdList context;

		public TBoldSqlVariableBinding(string VariableName, int ClassIndex)
		{
			variableName = VariableName;
			classIndex = ClassIndex;
		}

		public string VariableName
		{
			get
			{
				return variableName;
			}
		}

		public int ClassIndex
		{
			get
			{
				return classIndex;
			}
		}

		public ObjectIdList Context
		{
			get
			{
				return context;
			}
			set
			{
				context = value;
			}
		}

		public override void AcceptVisitor(TBoldSqlNodeVisitor Visitor)
		{
			Visitor.VisitTBoldSqlVariableBinding(this);
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodes")]
	public class TBoldSqlVariableReference : TBoldSqlNode
	{
		internal TBoldSqlVariableBinding variableBinding;

		public TBoldSqlVariableReference(TBoldSqlVariableBinding VariableBinding)
		{
			variableBinding = VariableBinding;
		}

		public TBoldSqlVariableBinding VariableBinding
		{
			get
			{
				return variableBinding;
			}
		}

		public override void AcceptVisitor(TBoldSqlNodeVisitor Visitor)
		{
			Visitor.VisitTBoldSqlVariableReference(this);
		}
	}

	/// <summary>
	/// Visits the SQL nodes; each visit does nothing unless overridden.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlNodes")]
	public class TBoldSqlNodeVisitor
	{
		public virtual void VisitTBoldSqlOperation(TBoldSqlOperation N)
		{
		}

		public virtual void VisitTBoldSqlIteration(TBoldSqlIteration N)
		{
		}

		public virtual void VisitTBoldSqlMember(TBoldSqlMember N)
		{
		}

		public virtual void VisitTBoldSqlLiteral(TBoldSqlLiteral N)
		{
		}

		public virtual void VisitTBoldSqlTypeNode(TBoldSqlTypeNode N)
		{
		}

		public virtual void VisitTBoldSqlVariableBinding(TBoldSqlVariableBinding N)
		{
		}

		public virtual void VisitTBoldSqlVariableReference(TBoldSqlVariableReference N)
		{
		}
	}
}
