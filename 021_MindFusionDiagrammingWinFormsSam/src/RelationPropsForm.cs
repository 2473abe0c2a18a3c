using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	/// <summary>Dialog asking what a new link stands for: parent to child, or marriage.</summary>
	public class RelationPropsForm : Form
	{
		/// <summary>
		/// Parent to child is preselected, so OK alone gives ParentToChild true.
		/// </summary>
		private readonly RadioButton parentButton = new RadioButton { Name = "parentButton", Text = "Parent to child", Checked = true };
		private readonly RadioButton marriageButton = new RadioButton { Name = "marriageButton", Text = "Marriage" };

		public RelationPropsForm()
		{
			Text = "Relation";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(200, 110);
			parentButton.SetBounds(15, 10, 170, 20);
			marriageButton.SetBounds(15, 35, 170, 20);
			var ok = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(62, 75), Size = new Size(75, 23) };
			Controls.AddRange(new Control[] { parentButton, marriageButton, ok });
			// There is no Cancel button; closing by the title bar gives DialogResult.Cancel.
			AcceptButton = ok;
		}

		/// <summary>
		/// False means marriage.
		/// </summary>
		public bool ParentToChild => parentButton.Checked;
	}
}
