/*
 * Chooses which tables a clean-up of the persistent storage deletes, given all existing tables,
 * the known tables and the SQL tables. Names are matched by upper-casing both sides, and system
 * table names installed beforehand join the SQL set, so InstallExternalSystemTables must run
 * before DetermineTablesToDelete to count.
 */
namespace Elrevia.Eco.Persistence
{
	using System;
	using System.Collections.Specialized;	

	public sealed class DefaultCleanPsConfig : IConfigureCleanPS
	{
		/// <summary>
		/// When true, every existing table is selected for deletion, not only known and SQL ones.
		/// </summary>
		bool m_DeleteUnknowTables;

		StringCollection m_SystemTables = new StringCollection();

		public DefaultCleanPsConfig(bool deleteUnknowTables)
		{
			m_DeleteUnknowTables = deleteUnknowTables;
		}

		void IConfigureCleanPS.InstallExternalSystemTables(StringCollection tableNames)
		{
			foreach(string st in tableNames)
			{
				m_SystemTables.Add(st);
			}
		}

		StringCollection IConfigureCleanPS.DetermineTablesToDelete(StringCollection allTables, StringCollection knownTables, StringCollection SQLTables)
		{
			StringCollection deleteTables = new StringCollection();

			StringCollection upperKnownTables  = new StringCollection();
			StringCollection upperSQLTables    = new StringCollection();

			foreach(String st in knownTables)
			{
				upperKnownTables.Add(st.ToUpper());
			}

			foreach(String st in SQLTables)
			{
				upperSQLTables.Add(st.ToUpper());
			}

			foreach(String st in m_SystemTables)
			{
				// Installed names are also trimmed, and ones already among the SQL tables are
				// skipped.
				if(!upperSQLTables.Contains(st.ToUpper().Trim()))
				{
					upperSQLTables.Add(st.ToUpper().Trim());
				}
			}

			foreach(string st in allTables)
			{
				if(upperKnownTables.Contains(st.ToUpper()) || upperSQLTables.Contains(st.ToUpper()) || m_DeleteUnknowTables)
				{
					// Returned names are upper-cased, so a table listed as Orders comes back as
					// ORDERS.
					deleteTables.Add(st.ToUpper());
				}
			}
			return deleteTables;
		}

	}
}
