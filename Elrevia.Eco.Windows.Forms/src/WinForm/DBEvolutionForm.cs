using System;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Eco.Internal.DefaultImpl;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Services;

namespace Elrevia.Eco.WinForm
{
	/// <summary>
	/// Evolves the database of a PersistenceMapperDb to the current model. The calculated script,
	/// warnings and errors are shown, and the script runs only when the user accepts it.
	/// </summary>
	public class DBEvolutionForm : Form
	{
		private TextBox tbScript;
		private Button btnExecute;
		private Button btnCancel;

		private DBEvolutionForm(IDBEvolutor evolutor)
		{
			tbScript = new TextBox();
			btnExecute = new Button();
			btnCancel = new Button();

			tbScript.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tbScript.Location = new Point(8, 8);
			tbScript.Multiline = true;
			tbScript.ReadOnly = true;
			tbScript.ScrollBars = ScrollBars.Both;
			tbScript.WordWrap = false;
			tbScript.Size = new Size(560, 360);

			btnExecute.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnExecute.DialogResult = DialogResult.OK;
			btnExecute.Location = new Point(412, 376);
			btnExecute.Text = "Execute";

			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(493, 376);
			btnCancel.Text = "Cancel";

			CancelButton = btnCancel;
			ClientSize = new Size(576, 408);
			Controls.Add(tbScript);
			Controls.Add(btnExecute);
			Controls.Add(btnCancel);
			Name = "DBEvolutionForm";
			StartPosition = FormStartPosition.CenterParent;

			string[] errors = evolutor.GenerateErrors();
			// A script with errors cannot be run.
			btnExecute.Enabled = errors.Length == 0;
			tbScript.Lines = Join(errors, evolutor.GenerateWarnings(), evolutor.GenerateDbScript(), evolutor.GenerateMappingScript());
		}

		private static string[] Join(params string[][] parts)
		{
			System.Collections.ArrayList lines = new System.Collections.ArrayList();
			foreach (string[] part in parts)
			{
				lines.AddRange(part);
				lines.Add("");
			}
			return (string[])lines.ToArray(typeof(string));
		}

		/// <summary>
		/// Calculates the evolution script and runs it; unless silent, only after the user has
		/// accepted it in the dialog. The evolutor is returned to the mapper in any case.
		/// </summary>
		public static void EvolveDB(PersistenceMapperDb persistenceMapper, ITypeSystemService typeSystemService, bool silent)
		{
			IDBEvolutor evolutor = persistenceMapper.GetEvolutor(typeSystemService);
			try
			{
				evolutor.CalculateScript();
				if (silent)
				{
					if (evolutor.GenerateErrors().Length == 0)
						evolutor.ExecuteScript();
				}
				else
				{
					using (DBEvolutionForm form = new DBEvolutionForm(evolutor))
					{
						if (form.ShowDialog() == DialogResult.OK)
							evolutor.ExecuteScript();
					}
				}
			}
			finally
			{
				persistenceMapper.ReturnEvolutor(evolutor);
			}
		}
	}
}
