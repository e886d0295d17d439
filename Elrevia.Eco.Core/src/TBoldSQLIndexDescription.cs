using System;
using System.Collections;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// An index of a table description. Fields is the column list joined by commas, for example
	/// "BOLD_ID, BOLD_TYPE" (see SQLFields). A primary index becomes the table's primary key.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldPSDescriptionsSQL")]
	public class TBoldSQLIndexDescription : TBoldSQLDescriptionElement
	{
		internal TBoldSQLTableDescription tableDescription;
		internal string fields;
		internal bool isPrimary;
		internal bool isUnique;

		public TBoldSQLIndexDescription(TBoldSQLTableDescription TableDescription, string Name, string Fields, bool IsPrimary, bool IsUnique) :
				base(TableDescription.SystemDescription, Name)
		{
			tableDescription = TableDescription;
			fields = Fields;
			isPrimary = IsPrimary;
			isUnique = IsUnique;
		}

		public string Fields
		{
			get
			{
				return fields;
			}
		}

		public bool IsPrimary
		{
			get
			{
				return isPrimary;
			}
			set
			{
				isPrimary = value;
			}
		}

		public bool IsUnique
		{
			get
			{
				return isUnique;
			}
			set
			{
				isUnique = value;
			}
		}

		/// <summary>
		/// Field lists compare without spaces and case, so "A, B" and "a,b" name the same index.
		/// </summary>
		internal static string NormalizedFields(string Fields)
		{
			return (Fields ?? "").Replace(" ", "").ToUpperInvariant();
		}

		/// <summary>
		/// The field list as written in SQL: a field naming a column of the table by its unquoted
		/// name is written as that column's SQLName, any other field as given.
		/// </summary>
		internal string SQLFields()
		{
			string result = "";
			foreach (string field in fields.Split(','))
			{
				TBoldSQLColumnDescription column = tableDescription.ColumnsList.get_ItemsByUnquotedName(field.Trim());
				result = result + (result == "" ? "" : ", ") + (column != null ? column.SQLName : field.Trim());
			}
			return result;
		}

		/// <summary>
		/// "CONSTRAINT IX_X PRIMARY KEY (A, B)", the primary key clause of CREATE TABLE.
		/// </summary>
		public string SQLForPrimaryKeyConstraint()
		{
			return "CONSTRAINT " + SQLName + " PRIMARY KEY (" + SQLFields() + ")";
		}

		/// <summary>
		/// "CREATE [UNIQUE] INDEX IX_X ON T (A, B)".
		/// </summary>
		public string SQLForCreateIndex(bool Unique)
		{
			return "CREATE " + (Unique ? "UNIQUE " : "") + "INDEX " + SQLName + " ON " + tableDescription.SQLName + " (" + SQLFields() + ")";
		}
	}

	/// <summary>
	/// The indexes of one table description, in the order they were ensured.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldPSDescriptionsSQL")]
	public class TBoldSQLIndexDescriptionList
	{
		internal ArrayList items = new ArrayList();

		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		public TBoldSQLIndexDescription this[int index]
		{
			get
			{
				return (TBoldSQLIndexDescription) items[index];
			}
		}

		public void Add(TBoldSQLIndexDescription Index)
		{
			items.Add(Index);
		}

		/// <summary>
		/// Null when no index covers exactly these fields.
		/// </summary>
		public TBoldSQLIndexDescription FindByFields(string Fields)
		{
			string key = TBoldSQLIndexDescription.NormalizedFields(Fields);
			foreach (TBoldSQLIndexDescription index in items)
			{
				if (TBoldSQLIndexDescription.NormalizedFields(index.Fields) == key)
					return index;
			}
			return null;
		}
	}
}
