using System;
using System.Collections.Specialized;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// A table of the SQL description: its columns and indexes, and the statements that create
	/// it. A new table description joins its system's table list at once.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldPSDescriptionsSQL")]
	public class TBoldSQLTableDescription : TBoldSQLDescriptionElement
	{
		internal TBoldSQLColumnDescriptionList columnsList;
		internal TBoldSQLIndexDescriptionList indexList;

		public TBoldSQLTableDescription(TBoldSQLSystemDescription SystemDescription, string Name) :
				base(SystemDescription, Name)
		{
			columnsList = new TBoldSQLColumnDescriptionList(SystemDescription);
			indexList = new TBoldSQLIndexDescriptionList();
			SystemDescription.SQLTablesList.Add(this);
		}

		public TBoldSQLColumnDescriptionList ColumnsList
		{
			get
			{
				return columnsList;
			}
		}

		public TBoldSQLColumnDescription AddColumn(string Name, string SQLType, bool AllowNull, string DefaultDBValue)
		{
			TBoldSQLColumnDescription column = new TBoldSQLColumnDescription(this, Name, SQLType, AllowNull, DefaultDBValue);
			columnsList.Add(column);
			return column;
		}

		/// <summary>
		/// Adds an index on Fields (SQL column names joined by commas) unless one on the same
		/// fields exists; an existing index becomes primary or unique when asked, never the
		/// reverse.
		/// </summary>
		public void EnsureIndex(string Fields, bool Primary, bool Unique)
		{
			TBoldSQLIndexDescription index = indexList.FindByFields(Fields);
			if (index == null)
			{
				index = new TBoldSQLIndexDescription(this, SystemDescription.GetUniqueIndexName(UnquotedName), Fields, Primary, Unique);
				indexList.Add(index);
			}
			else
			{
				index.IsPrimary = index.IsPrimary || Primary;
				index.IsUnique = index.IsUnique || Unique;
			}
		}

		/// <summary>
		/// Adds the statements that create the table and its indexes, one statement per string and
		/// without terminators. The first primary index becomes a PRIMARY KEY constraint when the
		/// database takes constraints in CREATE TABLE; every other index is created on its own
		/// (a primary one as unique).
		/// </summary>
		public void SQLForCreateTable(StringCollection Statements, bool IncludeDefaults)
		{
			StringCollection parts = new StringCollection();
			TBoldSQLIndexDescription primaryKey = null;
			for (int i = 0; i < columnsList.Count; i++)
				parts.Add(columnsList[i].SQLForColumnDefinition(IncludeDefaults));
			if (SystemDescription.SQLDatabaseConfig.SupportsConstraintsInCreateTable)
			{
				for (int i = 0; i < indexList.Count && primaryKey == null; i++)
				{
					if (indexList[i].IsPrimary)
						primaryKey = indexList[i];
				}
				if (primaryKey != null)
					parts.Add(primaryKey.SQLForPrimaryKeyConstraint());
			}
			Statements.Add("CREATE TABLE " + SQLName + " (" + Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(parts, ", ", "", "") + ")");
			for (int i = 0; i < indexList.Count; i++)
			{
				if (indexList[i] != primaryKey)
					Statements.Add(indexList[i].SQLForCreateIndex(indexList[i].IsUnique || indexList[i].IsPrimary));
			}
		}
	}
}
