using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// A SELECT built from parts: aliases (tables under query-unique names), the columns to
	/// retrieve and to order by, joins between columns, and condition fragments (WCFs). Values
	/// in conditions go as parameters, collected in Params.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLQuery : IDisposable
	{
		internal TBoldSQLNameSpace nameSpace;
		internal bool ignoreHistoricObjects = true;
		internal TBoldSqlAliasReferenceList aliases = new TBoldSqlAliasReferenceList();
		internal ArrayList columnsToRetrieve = new ArrayList();
		internal ArrayList columnsToOrderBy = new ArrayList();
		internal ArrayList joins = new ArrayList();
		internal ArrayList wcfs = new ArrayList();
		internal TBoldSqlQueryParameterList queryParams = new TBoldSqlQueryParameterList();
		internal string groupFunction;
		internal bool Disposed_;

		public TBoldSQLQuery(TBoldSQLQueryMode QueryMode, TBoldSQLSystemDescription SystemDescription, SqlDatabaseConfig SQLDatabaseConfig, TBoldSQLNameSpace NameSpace)
		{
			nameSpace = NameSpace;
		}

		/// <summary>
		/// When true (the default), only current versions of objects are selected: rows of
		/// time-tracked aliases whose stop timestamp is Int32.MaxValue.
		/// </summary>
		public bool IgnoreHistoricObjects
		{
			get
			{
				return ignoreHistoricObjects;
			}
			set
			{
				ignoreHistoricObjects = value;
			}
		}

		public TBoldSQLNameSpace NameSpace
		{
			get
			{
				return nameSpace;
			}
		}

		public TBoldSqlQueryParameterList Params
		{
			get
			{
				return queryParams;
			}
		}

		public TBoldSqlAliasReferenceList Aliases
		{
			get
			{
				return aliases;
			}
		}

		/// <summary>
		/// The first alias added; null while the query has none.
		/// </summary>
		public TBoldSQLAliasReference MainAlias
		{
			get
			{
				return aliases.Count > 0 ? aliases[0] : null;
			}
		}

		public TBoldSQLAliasReference AddAliasReference(TAliasDefinition AliasDefinition)
		{
			TBoldSQLAliasReference result = new TBoldSQLAliasReference(AliasDefinition, nameSpace.GetUniqueAlias(AliasDefinition.Table.UnquotedName));
			aliases.Add(result);
			return result;
		}

		public void AddColumnToRetrieve(TBoldSQLColumnReference ColumnReference)
		{
			columnsToRetrieve.Add(ColumnReference);
		}

		public void AddColumnToOrderBy(TBoldSQLColumnReference ColumnReference)
		{
			columnsToOrderBy.Add(ColumnReference);
		}

		public void AddJoin(TBoldSQLColumnReference Left, TBoldSQLColumnReference Right)
		{
			joins.Add(new TBoldSQLJoin(Left, Right));
		}

		/// <summary>
		/// Adds a condition; all conditions must hold. The query owns the fragment.
		/// </summary>
		public void AddWCF(TBoldSqlWCF WCF)
		{
			wcfs.Add(WCF);
		}

		public TBoldSqlQueryParameter AddParam(string Name, DbType FieldType)
		{
			return queryParams.Add(Name, FieldType);
		}

		/// <summary>
		/// Adds a parameter under a name unique in the name space and returns its reference in
		/// SQL text, for example ":P3".
		/// </summary>
		public string AddValueParam(object Value, DbType FieldType)
		{
			string name = "P" + nameSpace.GetUnusedParamNumber().ToString();
			AddParam(name, FieldType).Value = Value;
			return ":" + name;
		}

		/// <summary>
		/// The parameter type for a value: Int32 for int, String for string, and so on.
		/// </summary>
		public static DbType DbTypeForValue(object Value)
		{
			if (Value is int) return DbType.Int32;
			if (Value is short) return DbType.Int16;
			if (Value is long) return DbType.Int64;
			if (Value is Guid) return DbType.Guid;
			if (Value is DateTime) return DbType.DateTime;
			if (Value is double || Value is float) return DbType.Double;
			if (Value is decimal) return DbType.Decimal;
			if (Value is bool) return DbType.Boolean;
			return DbType.String;
		}

		/// <summary>
		/// Writes the SELECT, one clause per line. Without columns to retrieve, the id key
		/// columns of the main alias are selected; a group function (such as COUNT(*)) replaces
		/// the column list.
		/// </summary>
		public void GenerateSQL(StringCollection SQL)
		{
			StringCollection parts = new StringCollection();
			if (!string.IsNullOrEmpty(groupFunction))
				parts.Add(groupFunction);
			else if (columnsToRetrieve.Count > 0)
			{
				foreach (TBoldSQLColumnReference column in columnsToRetrieve)
					parts.Add(column.PrefixedColumnName);
			}
			else
			{
				TKeyImplementation idKey = MainAlias.AliasDefinition.IdKey;
				for (int i = 0; i < idKey.KeyColumns.Count; i++)
					parts.Add(MainAlias.GetColumnReference(idKey.KeyColumns[i].Column.UnquotedName).PrefixedColumnName);
			}
			SQL.Add(BoldUtils.BoldSeparateStringCollection(parts, ", ", "SELECT ", ""));
			parts = new StringCollection();
			for (int i = 0; i < aliases.Count; i++)
				parts.Add(aliases[i].TableWithAlias);
			SQL.Add(BoldUtils.BoldSeparateStringCollection(parts, ", ", "FROM ", ""));
			parts = new StringCollection();
			foreach (TBoldSQLJoin join in joins)
				parts.Add(join.GetAsString());
			if (IgnoreHistoricObjects)
			{
				for (int i = 0; i < aliases.Count; i++)
				{
					if (aliases[i].AliasDefinition.ContainsStopTime)
						parts.Add(aliases[i].GetColumnReference(BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME).PrefixedColumnName + " = " + int.MaxValue.ToString());
				}
			}
			foreach (TBoldSqlWCF wcf in wcfs)
				parts.Add("(" + wcf.GetAsString(this) + ")");
			if (parts.Count > 0)
				SQL.Add(BoldUtils.BoldSeparateStringCollection(parts, " AND ", "WHERE ", ""));
			if (columnsToOrderBy.Count > 0)
			{
				parts = new StringCollection();
				foreach (TBoldSQLColumnReference column in columnsToOrderBy)
					parts.Add(column.PrefixedColumnName);
				SQL.Add(BoldUtils.BoldSeparateStringCollection(parts, ", ", "ORDER BY ", ""));
			}
		}

		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				foreach (object wcf in wcfs)
					TObjectHelper.Free(wcf);
				wcfs.Clear();
				Disposed_ = true;
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}
	}
}
