using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Dialog that lists the tables of the database and lets the user pick the ones to delete
	/// before the schema is created. Known tables and the given system/SQL tables start checked.
	/// </summary>
	public class ConfigureCleanPSForm : Form
	{
		private CheckedListBox clbTables;
		private Button btnOK;
		private Button btnCancel;

		public ConfigureCleanPSForm(System.IServiceProvider serviceProvider)
		{
			clbTables = new CheckedListBox();
			btnOK = new Button();
			btnCancel = new Button();

			clbTables.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			clbTables.CheckOnClick = true;
			clbTables.Location = new Point(8, 8);
			clbTables.Size = new Size(296, 244);

			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(148, 260);
			btnOK.Text = "OK";

			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(229, 260);
			btnCancel.Text = "Cancel";

			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(312, 292);
			Controls.Add(clbTables);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			Name = "ConfigureCleanPSForm";
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Lists allTables; a table named (in any case) in knownTables or unknownTables is
		/// checked for deletion.
		/// </summary>
		public void AddTableInfo(StringCollection allTables, StringCollection knownTables, StringCollection unknownTables)
		{
			StringCollection upperMarked = new StringCollection();
			foreach (string t in knownTables)
				upperMarked.Add(t.ToUpper());
			foreach (string t in unknownTables)
				upperMarked.Add(t.ToUpper());
			foreach (string t in allTables)
				clbTables.Items.Add(t, upperMarked.Contains(t.ToUpper()));
		}

		/// <summary>
		/// The tables checked in the list.
		/// </summary>
		public StringCollection TablesToDelete()
		{
			StringCollection result = new StringCollection();
			foreach (object t in clbTables.CheckedItems)
				result.Add((string)t);
			return result;
		}
	}
}
