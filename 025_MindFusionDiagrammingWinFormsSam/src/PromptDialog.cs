using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	/// <summary>
	/// Asks the user for a value when a script calls Prompt. The prompt is the caption (Text);
	/// the answer is Value.
	/// </summary>
	public class PromptDialog : Form
	{
		private TextBox valueTextBox;
		private Button okButton;
		private Button cancelButton;

		public PromptDialog()
		{
			valueTextBox = new TextBox();
			okButton = new Button();
			cancelButton = new Button();

			valueTextBox.Location = new Point(12, 12);
			valueTextBox.Size = new Size(260, 20);
			valueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(116, 42);
			okButton.Size = new Size(75, 23);

			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(197, 42);
			cancelButton.Size = new Size(75, 23);

			ClientSize = new Size(284, 76);
			Controls.Add(valueTextBox);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Prompt";
		}

		/// <summary>
		/// The text the user typed.
		/// </summary>
		public object Value
		{
			get { return valueTextBox.Text; }
			set { valueTextBox.Text = value != null ? value.ToString() : ""; }
		}
	}
}
