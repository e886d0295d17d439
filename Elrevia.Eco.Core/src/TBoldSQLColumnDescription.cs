using System;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// One column of a table description: its SQL type, whether it allows null, and the default
	/// value the database fills in.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldPSDescriptionsSQL")]
	public class TBoldSQLColumnDescription : TBoldSQLDescriptionElement
	{
		internal TBoldSQLTableDescription tableDescription;
		internal string sqlType;
		internal bool allowNull;
		internal string defaultDBValue;

		public TBoldSQLColumnDescription(TBoldSQLTableDescription TableDescription, string Name, string SQLType, bool AllowNull, string DefaultDBValue) :
				base(TableDescription.SystemDescription, Name)
		{
			tableDescription = TableDescription;
			sqlType = SQLType;
			allowNull = AllowNull;
			defaultDBValue = DefaultDBValue;
		}

		public TBoldSQLTableDescription TableDescription
		{
			get
			{
				return tableDescription;
			}
		}

		public string SQLType
		{
			get
			{
				return sqlType;
			}
			set
			{
				sqlType = value;
			}
		}

		public bool AllowNull
		{
			get
			{
				return allowNull;
			}
			set
			{
				allowNull = value;
			}
		}

		public string DefaultDBValue
		{
			get
			{
				return defaultDBValue;
			}
			set
			{
				defaultDBValue = value;
			}
		}

		/// <summary>
		/// The column as written in CREATE TABLE or ADD: "NAME VARCHAR(255) DEFAULT '' NOT NULL".
		/// The default is left out when empty or when the database takes none; the not-null text
		/// comes from the configuration.
		/// </summary>
		public string SQLForColumnDefinition(bool IncludeDefault)
		{
			string result = SQLName + " " + SQLType;
			if (IncludeDefault && !string.IsNullOrEmpty(DefaultDBValue))
				result = result + " DEFAULT " + DefaultDBValue;
			if (!AllowNull && SystemDescription.SQLDatabaseConfig.EffectiveSQLForNotNull != "")
				result = result + " " + SystemDescription.SQLDatabaseConfig.EffectiveSQLForNotNull;
			return result;
		}

		/// <summary>
		/// Statement that adds this column to its existing table.
		/// </summary>
		public string SQLForAddColumn(bool IncludeDefault)
		{
			return "ALTER TABLE " + tableDescription.SQLName + " ADD " + SQLForColumnDefinition(IncludeDefault);
		}
	}
}
