using System;
using Elrevia.Delphi;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Named part of the SQL description of a system (a table, a column or an index). The name is
	/// kept as given; SQLName is that name quoted as the database configuration asks.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldPSDescriptionsSQL")]
	public class TBoldSQLDescriptionElement : IDisposable
	{
		internal TBoldSQLSystemDescription systemDescription;
		internal string unquotedName;

		public TBoldSQLDescriptionElement(TBoldSQLSystemDescription SystemDescription, string Name)
		{
			systemDescription = SystemDescription;
			unquotedName = Name;
		}

		public TBoldSQLSystemDescription SystemDescription
		{
			get
			{
				return systemDescription;
			}
		}

		public string UnquotedName
		{
			get
			{
				return unquotedName;
			}
		}

		/// <summary>
		/// The name as written in SQL text: "Order Line" becomes "\"Order Line\"" with the default
		/// quote character, and every name is quoted when QuoteSqlNames is on.
		/// </summary>
		public string SQLName
		{
			get
			{
				return systemDescription.SQLDatabaseConfig.QuoteName(unquotedName);
			}
		}

		public virtual void Dispose()
		{
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}
	}
}
