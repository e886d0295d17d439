using System;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Dialog for editing the expression of an IHasEditableExpression. The expression is checked
	/// against the object's static context as it is typed; OK writes it back.
	/// </summary>
	public class OclEditor : Form
	{
		private TextBox tbExpression;
		private Label lblResult;
		private Button btnOK;
		private Button btnCancel;
		private IStaticContext m_StaticContext;

		private OclEditor(IHasEditableExpression editable)
		{
			m_StaticContext = editable.StaticContext;
			tbExpression = new TextBox();
			lblResult = new Label();
			btnOK = new Button();
			btnCancel = new Button();

			tbExpression.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tbExpression.Location = new Point(8, 8);
			tbExpression.Multiline = true;
			tbExpression.ScrollBars = ScrollBars.Vertical;
			tbExpression.Size = new Size(400, 160);
			tbExpression.TextChanged += new EventHandler(tbExpression_TextChanged);

			lblResult.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lblResult.Location = new Point(8, 176);
			lblResult.Size = new Size(400, 40);

			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(252, 224);
			btnOK.Text = "OK";

			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(333, 224);
			btnCancel.Text = "Cancel";

			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(416, 256);
			Controls.Add(tbExpression);
			Controls.Add(lblResult);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			Name = "OclEditor";
			StartPosition = FormStartPosition.CenterParent;
			Text = "OCL";

			tbExpression.Text = editable.Expression;
		}

		/// <summary>
		/// Shows the result type of the expression, or the parser's message.
		/// </summary>
		private void tbExpression_TextChanged(object sender, EventArgs e)
		{
			if (m_StaticContext == null || m_StaticContext.OclTypeService == null)
				return;
			try
			{
				IClassifier type = m_StaticContext.OclTypeService.ExpressionType(tbExpression.Text, m_StaticContext.StaticUmlType, true, m_StaticContext.VariableList);
				lblResult.Text = type == null ? "" : type.Name;
			}
			catch (Exception ex)
			{
				lblResult.Text = ex.Message;
			}
		}

		/// <summary>
		/// Edits the expression in a modal dialog; the expression changes only when the dialog
		/// is closed with OK.
		/// </summary>
		public static void ShowEditor(IHasEditableExpression editable)
		{
			using (OclEditor editor = new OclEditor(editable))
			{
				if (editor.ShowDialog() == DialogResult.OK)
					editable.Expression = editor.tbExpression.Text;
			}
		}
	}
}
