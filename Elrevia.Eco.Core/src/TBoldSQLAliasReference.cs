using System;
using System.Collections;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// A column of a table as used in one query, written with the table's alias name there:
	/// "Person_1.NAME".
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLColumnReference
	{
		internal TBoldSQLAliasReference aliasReference;
		internal TBoldSQLColumnDescription column;

		public TBoldSQLColumnReference(TBoldSQLAliasReference AliasReference, TBoldSQLColumnDescription Column)
		{
			aliasReference = AliasReference;
			column = Column;
		}

		public TBoldSQLColumnDescription Column
		{
			get
			{
				return column;
			}
		}

		public string PrefixedColumnName
		{
			get
			{
				return aliasReference.AliasName + "." + column.SQLName;
			}
		}
	}

	/// <summary>
	/// One use of an alias (a table) in a query, under a name unique in the query's name space.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLAliasReference
	{
		internal TAliasDefinition aliasDefinition;
		internal string aliasName;
		internal Hashtable columnReferences = new Hashtable();

		public TBoldSQLAliasReference(TAliasDefinition AliasDefinition, string AliasName)
		{
			aliasDefinition = AliasDefinition;
			aliasName = AliasName;
		}

		public TAliasDefinition AliasDefinition
		{
			get
			{
				return aliasDefinition;
			}
		}

		public string AliasName
		{
			get
			{
				return aliasName;
			}
		}

		/// <summary>
		/// The column of the alias's table named ColumnName, by its SQL name or else its unquoted
		/// name; the same reference comes back for the same column. An unknown column throws.
		/// </summary>
		public TBoldSQLColumnReference GetColumnReference(string ColumnName)
		{
			TBoldSQLColumnDescription column = aliasDefinition.Table.ColumnsList.get_ItemsBySQLName(ColumnName);
			if (column == null)
				column = aliasDefinition.Table.ColumnsList.get_ItemsByUnquotedName(ColumnName);
			if (column == null)
				throw new EBoldInternal(Elrevia.Eco.Internal.Units.BoldUtils.Format("Column %s not found in table %s", new object[] {ColumnName, aliasDefinition.Table.SQLName}));
			TBoldSQLColumnReference result = (TBoldSQLColumnReference) columnReferences[column];
			if (result == null)
			{
				result = new TBoldSQLColumnReference(this, column);
				columnReferences[column] = result;
			}
			return result;
		}

		/// <summary>
		/// "TABLE ALIAS", as listed after FROM.
		/// </summary>
		public string TableWithAlias
		{
			get
			{
				return aliasDefinition.Table.SQLName + " " + aliasName;
			}
		}
	}

	/// <summary>
	/// The alias references of one query, the main alias first.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSqlAliasReferenceList
	{
		internal ArrayList items = new ArrayList();

		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		public TBoldSQLAliasReference this[int index]
		{
			get
			{
				return (TBoldSQLAliasReference) items[index];
			}
		}

		public void Add(TBoldSQLAliasReference AliasReference)
		{
			items.Add(AliasReference);
		}
	}

	/// <summary>
	/// An equality join between two columns of a query.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLJoin
	{
		internal TBoldSQLColumnReference left;
		internal TBoldSQLColumnReference right;

		public TBoldSQLJoin(TBoldSQLColumnReference Left, TBoldSQLColumnReference Right)
		{
			left = Left;
			right = Right;
		}

		public string GetAsString()
		{
			return left.PrefixedColumnName + " = " + right.PrefixedColumnName;
		}
	}
}
