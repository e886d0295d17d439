/*
 * Registers extra system tables and chooses which tables to delete, based on three collections:
 * all tables, known tables and SQL tables.
 */
using System.Collections.Specialized;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Summary description for IConfigureCleanPS.
	/// </summary>
	public interface IConfigureCleanPS
	{
		void InstallExternalSystemTables(StringCollection tableNames);
		StringCollection DetermineTablesToDelete(
			StringCollection allTables, 
			StringCollection knownTables, 
			StringCollection SQLTables);
	}
}
