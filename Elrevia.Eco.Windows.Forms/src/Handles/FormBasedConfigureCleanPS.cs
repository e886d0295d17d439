/*
 * Lets a user choose, in a modal dialog, which database tables to delete when cleaning a
 * persistence store. Names registered through InstallExternalSystemTables are merged with the SQL
 * table names into one trimmed, duplicate-free list of unknown tables, and that list is handed to
 * the form along with all tables and known tables. CurrentForm exposes the dialog only while it is
 * open; afterwards it is cleared and the form is disposed. Cancelling raises an exception instead
 * of returning a result.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Elrevia.Eco.Persistence;

namespace Elrevia.Eco.Handles
{
	public class FormBasedConfigureCleanPS : IConfigureCleanPS
	{
		private System.IServiceProvider serviceProvider;
		public FormBasedConfigureCleanPS(System.IServiceProvider serviceProvider)
			:this()
		{
			this.serviceProvider = serviceProvider; 
		}

		private StringCollection m_SystemTables = new StringCollection();
		private ConfigureCleanPSForm m_CurrentForm = null;
		public FormBasedConfigureCleanPS()
		{
		}
		public void InstallExternalSystemTables(StringCollection tableNames)
		{
			foreach (string tableName in tableNames)
				m_SystemTables.Add(tableName);
		}
		public ConfigureCleanPSForm CurrentForm
		{
			get { return this.m_CurrentForm; }
		}
		public StringCollection DetermineTablesToDelete(StringCollection allTables, StringCollection knownTables, StringCollection SQLTables)
		{
			ConfigureCleanPSForm form = new ConfigureCleanPSForm(serviceProvider);
			StringCollection unknownTables = new StringCollection();
			// Each name is trimmed before the Contains check, so names that differ only by
			// surrounding spaces are added once.
			foreach (string t in SQLTables)
				if (!unknownTables.Contains(t.Trim()))
					unknownTables.Add(t.Trim());
			foreach (string t in m_SystemTables)
				if (!unknownTables.Contains(t.Trim()))
					unknownTables.Add(t.Trim());
			form.AddTableInfo(allTables, knownTables, unknownTables);
			StringCollection result;
			try
			{
				m_CurrentForm = form;
				// Any result other than OK, including closing the window, aborts the cleaning with
				// a localized exception.
				if (form.ShowDialog() == DialogResult.OK)
					result = form.TablesToDelete();
				else
					throw new Exception(Elrevia.Eco.Globalization.ResManager.GetString(this, "sCleaningPSAborted"));
			}
			finally
			{
				m_CurrentForm = null;
				form.Dispose();
			}
			return result;
		}
	}
}
