using System;
using System.Collections;
using System.Data;
using Elrevia.Delphi;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// A fragment of a WHERE clause. GetAsString writes it for the given query, adding to that
	/// query the parameters the fragment's values need.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public abstract class TBoldSqlWCF
	{
		public abstract string GetAsString(TBoldSQLQuery Query);
	}

	/// <summary>
	/// Base for two-operand fragments; it owns both operands and frees them on Dispose.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public abstract class TBoldSQLWCFBinary : TBoldSqlWCF, IDisposable
	{
		internal TBoldSqlWCF left;
		internal TBoldSqlWCF right;
		internal string symbol;
		internal bool Disposed_;

		public TBoldSQLWCFBinary(TBoldSqlWCF Left, TBoldSqlWCF Right, string Symbol)
		{
			left = Left;
			right = Right;
			symbol = Symbol;
		}

		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				TObjectHelper.Free(left);
				TObjectHelper.Free(right);
				left = null;
				right = null;
				Disposed_ = true;
			}
		}
	}

	/// <summary>
	/// Operator between its operands: "(A.X = :P1)".
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFBinaryInfix : TBoldSQLWCFBinary
	{
		public TBoldSQLWCFBinaryInfix(TBoldSqlWCF Left, TBoldSqlWCF Right, string Symbol) :
				base(Left, Right, Symbol)
		{
		}

		public override string GetAsString(TBoldSQLQuery Query)
		{
			return "(" + left.GetAsString(Query) + " " + symbol + " " + right.GetAsString(Query) + ")";
		}

		/// <summary>
		/// "column IN (:P1, :P2, ...)" over the keys of the ids; no ids give a condition that never
		/// holds.
		/// </summary>
		public static TBoldSQLWCFBinaryInfix CreateWCFForIdCollection(TBoldSQLColumnReference ColumnRef, ObjectIdCollection IdList)
		{
			return CreateWCFForIds(ColumnRef, IdList);
		}

		public static TBoldSQLWCFBinaryInfix CreateWCFForIdList(TBoldSQLColumnReference ColumnRef, ObjectIdList IdList)
		{
			return CreateWCFForIds(ColumnRef, IdList);
		}

		static TBoldSQLWCFBinaryInfix CreateWCFForIds(TBoldSQLColumnReference ColumnRef, IEnumerable Ids)
		{
			ArrayList values = new ArrayList();
			string format = "";
			foreach (ObjectId id in Ids)
			{
				values.Add(new TBoldSQLWCFParameter(id.Key, TBoldSQLQuery.DbTypeForValue(id.Key)));
				format = format + (format == "" ? "%s" : ", %s");
			}
			if (values.Count == 0)
				return new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFInteger(1), new TBoldSQLWCFInteger(0), "=");
			return new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFColumnRef(ColumnRef), new TBoldSQLWCFGenericExpression("(" + format + ")", (TBoldSqlWCF[]) values.ToArray(typeof(TBoldSqlWCF))), "IN");
		}
	}

	/// <summary>
	/// Function of two operands: "MOD(A.X, :P1)".
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFBinaryPrefix : TBoldSQLWCFBinary
	{
		public TBoldSQLWCFBinaryPrefix(TBoldSqlWCF Left, TBoldSqlWCF Right, string Symbol) :
				base(Left, Right, Symbol)
		{
		}

		public override string GetAsString(TBoldSQLQuery Query)
		{
			return symbol + "(" + left.GetAsString(Query) + ", " + right.GetAsString(Query) + ")";
		}
	}

	/// <summary>
	/// Operator after its operand: "(A.X IS NULL)".
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFUnaryPostfix : TBoldSQLWCFUnary
	{
		public TBoldSQLWCFUnaryPostfix(TBoldSqlWCF arg1, string Symbol) :
				base(arg1, Symbol)
		{
		}

		public override string GetAsString(TBoldSQLQuery Query)
		{
			return "(" + operand.GetAsString(Query) + " " + symbol + ")";
		}
	}

	/// <summary>
	/// A column of the query: "Person_1.NAME".
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFColumnRef : TBoldSqlWCF
	{
		internal TBoldSQLColumnReference columnRef;

		public TBoldSQLWCFColumnRef(TBoldSQLColumnReference ColumnRef)
		{
			columnRef = ColumnRef;
		}

		public override string GetAsString(TBoldSQLQuery Query)
		{
			return columnRef.PrefixedColumnName;
		}
	}

	/// <summary>
	/// A value that goes to the database as a parameter of the query: ":P1".
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFParameter : TBoldSqlWCF
	{
		internal object value;
		internal DbType fieldType;

		public TBoldSQLWCFParameter(object Value, DbType FieldType)
		{
			value = Value;
			fieldType = FieldType;
		}

		public override string GetAsString(TBoldSQLQuery Query)
		{
			return Query.AddValueParam(value, fieldType);
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFString : TBoldSQLWCFParameter
	{
		public TBoldSQLWCFString(string Value) :
				base(Value, DbType.String)
		{
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFFloat : TBoldSQLWCFParameter
	{
		public TBoldSQLWCFFloat(double Value) :
				base(Value, DbType.Double)
		{
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFDate : TBoldSQLWCFParameter
	{
		public TBoldSQLWCFDate(DateTime Value) :
				base(Value.Date, DbType.Date)
		{
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFTime : TBoldSQLWCFParameter
	{
		public TBoldSQLWCFTime(DateTime Value) :
				base(Value, DbType.Time)
		{
		}
	}

	/// <summary>
	/// SQL text written as given.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFLiteralString : TBoldSqlWCF
	{
		internal string text;

		public TBoldSQLWCFLiteralString(string Text)
		{
			text = Text;
		}

		public override string GetAsString(TBoldSQLQuery Query)
		{
			return text;
		}
	}

	/// <summary>
	/// Format text whose %s marks are filled, in order, with the fragments given; it owns them.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFGenericExpression : TBoldSqlWCF, IDisposable
	{
		internal string format;
		internal TBoldSqlWCF[] args;

		public TBoldSQLWCFGenericExpression(string Format, TBoldSqlWCF[] Args)
		{
			format = Format;
			args = Args;
		}

		public override string GetAsString(TBoldSQLQuery Query)
		{
			object[] texts = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				texts[i] = args[i].GetAsString(Query);
			return BoldUtils.Format(format, texts);
		}

		public virtual void Dispose()
		{
			foreach (TBoldSqlWCF arg in args)
				TObjectHelper.Free(arg);
			args = new TBoldSqlWCF[0];
		}
	}

	/// <summary>
	/// "EXISTS (SELECT ...)": holds when the sub-query, selecting the alias's id columns,
	/// returns any row.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFExists : TBoldSQLWCFWithQuery
	{
		internal TBoldSQLAliasReference alias;

		public TBoldSQLWCFExists(TBoldSQLQuery query, TBoldSQLAliasReference Alias) :
				base(query)
		{
			alias = Alias;
		}

		public override string GetAsString(TBoldSQLQuery Query)
		{
			if (sourceQuery.columnsToRetrieve.Count == 0)
				AddIdKeyColumns(alias, sourceQuery);
			return "EXISTS " + base.GetAsString(Query);
		}
	}

	/// <summary>
	/// "left IN (SELECT id FROM ...)" over the id columns of the sub-query's alias.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFInQuery : TBoldSQLWCFWithQuery
	{
		internal TBoldSqlWCF left;
		internal TBoldSQLAliasReference alias;

		public TBoldSQLWCFInQuery(TBoldSqlWCF Left, TBoldSQLQuery query, TBoldSQLAliasReference Alias) :
				base(query)
		{
			left = Left;
			alias = Alias;
		}

		public override string GetAsString(TBoldSQLQuery Query)
		{
			if (sourceQuery.columnsToRetrieve.Count == 0)
				AddIdKeyColumns(alias, sourceQuery);
			return left.GetAsString(Query) + " IN " + base.GetAsString(Query);
		}
	}

	/// <summary>
	/// The value of a group function over the rows of a sub-query: "(SELECT COUNT(*) ...)".
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFGroupFunction : TBoldSQLWCFWithQuery
	{
		internal string function;

		public TBoldSQLWCFGroupFunction(TBoldSQLQuery query, string Function) :
				base(query)
		{
			function = Function;
		}

		protected virtual string FunctionText()
		{
			return function + "(*)";
		}

		public override string GetAsString(TBoldSQLQuery Query)
		{
			sourceQuery.groupFunction = FunctionText();
			return base.GetAsString(Query);
		}
	}

	/// <summary>
	/// A group function over one column of a sub-query: "(SELECT MAX(A.X) ...)".
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFGroupFunctionWithColumn : TBoldSQLWCFGroupFunction
	{
		internal TBoldSQLColumnReference column;

		public TBoldSQLWCFGroupFunctionWithColumn(TBoldSQLQuery query, string Function, TBoldSQLColumnReference Column) :
				base(query, Function)
		{
			column = Column;
		}

		protected override string FunctionText()
		{
			return function + "(" + column.PrefixedColumnName + ")";
		}
	}

	/// <summary>
	/// The number of rows of a sub-query.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLWCFSize : TBoldSQLWCFGroupFunction
	{
		public TBoldSQLWCFSize(TBoldSQLQuery query) :
				base(query, "COUNT")
		{
		}
	}
}
