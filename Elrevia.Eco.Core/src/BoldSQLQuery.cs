/*
 * Builds SQL where-clause fragments that render themselves to text for a target query. The
 * subquery fragment generates its query's SQL in parentheses and then merges that query's
 * parameters into the target query, so rendering has a side effect on the target. It owns its
 * source query and frees it on Dispose. The unary fragment wraps and owns one operand, and the
 * integer fragment renders a bare literal.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using Elrevia.Delphi.Units;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	#region Types

	public class TBoldSQLWCFWithQuery : TBoldSqlWCF, IDisposable
	{
		// Ref to query :: @type: TBoldSQLQuery

		[Browsable(false)]
		public TBoldSQLQuery Query
		{
			get
			{
				return sourceQuery;
			}
		}

		internal protected bool Disposed_;
		/// <summary>
		/// GenerateSQL fills a StringCollection line by line, and BoldUtils joins the lines into
		/// one string.
		/// </summary>
		internal protected string QueryAsString()
		{
			string result;
			StringCollection SQL;
			SQL = new StringCollection();
			Query.GenerateSQL(SQL);
			result = BoldUtils.StringCollectionToString(SQL);
			return result;
		}

		/// <summary>
		/// Parameters are matched by name. A missing parameter is added with the source's field
		/// type, and an existing one has its value overwritten. For example, source :p=5 and target
		/// :p=3 leave :p=5 in the target.
		/// </summary>
		internal protected void CopyParams(TBoldSQLQuery Query)
		{
			int I;
			int tmpStep;
			int tmpTo;
			TBoldSqlQueryParameter Par, Par2;
			int tmpFor;
			tmpFor = sourceQuery.Params.Count - 1;
			I = 0;
			tmpTo = tmpFor;
			if ((I <= tmpTo))
			{
				tmpTo++;
				do
				{
					Par = sourceQuery.Params[I];
					Par2 = Query.Params.FindParam(Par.Name);
					if ((Par2 == null))
					{
						Par2 = Query.AddParam(Par.Name, Par.FieldType);
					}
					Par2.Value = Par.Value;
					I++;
				}
				while (I != tmpTo);
			}
		}

		/// <summary>
		/// Adds each IdKey column of the alias as a retrieved column, in key order. An alias
		/// without an IdKey throws EBoldInternal instead.
		/// </summary>
		internal protected void AddIdKeyColumns(TBoldSQLAliasReference Alias, TBoldSQLQuery Query)
		{
			int I;
			int tmpStep;
			int tmpTo;
			int tmpFor;
			if (Alias.AliasDefinition.HasIdKey())
			{
				tmpFor = Alias.AliasDefinition.IdKey.KeyColumns.Count - 1;
				I = 0;
				tmpTo = tmpFor;
				if ((I <= tmpTo))
				{
					tmpTo++;
					do
					{
						Query.AddColumnToRetrieve(Alias.GetColumnReference(Alias.AliasDefinition.IdKey.KeyColumns[I].Column.UnquotedName));
						I++;
					}
					while (I != tmpTo);
				}
			}
			else
			{
				throw new EBoldInternal("Alias %s does not implement an IdKey.", new object[]{Alias.AliasName});
			}
		}

		#region .ctor

		public TBoldSQLWCFWithQuery(TBoldSQLQuery query)
		{
			sourceQuery = query;
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// The Disposed_ flag turns repeated calls into no-ops. After the first call sourceQuery is
		/// null, so Query returns null.
		/// </summary>
		public virtual void Dispose()
		{
			if( ! Disposed_)
			{
				object tmpObj;
				tmpObj = sourceQuery;
				BoldUtils.FreeAndNil(ref tmpObj);
				sourceQuery = tmpObj as TBoldSQLQuery;
				Disposed_ = true;
			}
		}

		#endregion
		/// <summary>
		/// The SQL text is produced before the parameters are copied, so the target query receives
		/// the subquery's parameters only when this fragment is rendered.
		/// </summary>
		public override string GetAsString(TBoldSQLQuery Query)
		{
			string result;
			result = "(" + QueryAsString() + ")";
			CopyParams(Query);
			return result;
		}

		#region Fields

		internal TBoldSQLQuery
			// Ref to query :: @type: TBoldSQLQuery
			sourceQuery
		;

		#endregion
	}

	public class TBoldSQLWCFUnaryPrefix : TBoldSQLWCFUnary
	{
		public override string GetAsString(TBoldSQLQuery Query)
		{
			// For example, symbol NOT with an operand rendering x=1 yields (NOT(x=1)).
			return "(" + symbol + "(" + operand.GetAsString(Query) + "))";
		}

		#region .ctor

		public TBoldSQLWCFUnaryPrefix(TBoldSqlWCF arg1, string Symbol) :
				base(arg1, Symbol)
		{}

		#endregion
	}

	/// <summary>
	/// Owns its operand, and Dispose frees it once, guarded by Disposed_.
	/// </summary>
	public abstract class TBoldSQLWCFUnary : TBoldSqlWCF, IDisposable
	{
		#region .ctor

		public TBoldSQLWCFUnary(TBoldSqlWCF arg1, string Symbol)
		{
			operand = arg1;
			symbol = Symbol;
		}

		#endregion

		#region IDisposable Members

		public virtual void Dispose()
		{
			if( ! Disposed_)
			{
				object tmpObj;
				tmpObj = operand;
				BoldUtils.FreeAndNil(ref tmpObj);
				operand = tmpObj as TBoldSqlWCF;
				Disposed_ = true;
			}
		}

		#endregion

		#region Fields

		internal TBoldSqlWCF
			// Ref to Arg1 :: @type: TBoldSqlWCF
			operand
		;
		/// <summary>
		/// Placed verbatim before the parenthesized operand, with no added spacing.
		/// </summary>
		internal string symbol;
		internal protected bool Disposed_;

		#endregion
	}

	public class TBoldSQLWCFInteger : TBoldSqlWCF
	{
		public override string GetAsString(TBoldSQLQuery Query)
		{
			string result;
			// Rendered as an unquoted, unparenthesized literal; for example, 42 becomes 42.
			result = FValue.ToString();
			return result;
		}

		#region .ctor

		public TBoldSQLWCFInteger(int Value)
		{
			FValue = Value;
		}

		#endregion

		#region Fields

		internal int FValue;

		#endregion
	}

	#endregion
}
