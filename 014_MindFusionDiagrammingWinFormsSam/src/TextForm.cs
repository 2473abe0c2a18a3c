using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Telephony
{
	/// <summary>
	/// Asks for one line of text: link text, note text or an e-mail recipient.
	/// </summary>
	public class TextForm : System.Windows.Forms.Form
	{
		private TextBox textBox;
		private Button btnOK;
		private Button btnCancel;

		public TextForm()
		{
			textBox = new TextBox();
			textBox.Location = new Point(8, 8);
			textBox.Size = new Size(264, 20);
			btnOK = new Button();
			btnOK.Text = "OK";
			// The DialogResult on each button closes a modal ShowDialog with that result, so no
			// click handlers are needed.
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(116, 36);
			btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(197, 36);

			ClientSize = new Size(280, 66);
			Controls.AddRange(new Control[] { textBox, btnOK, btnCancel });
			// Enter confirms and Esc cancels, even while the text box has focus.
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		public string TheText
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

		public string Title
		{
			// Title is write-only and only sets the window caption.
			set { Text = value; }
		}
	}
}
