/*
 * Runs a modal dialog that collects an entity's name, description, up to three input row labels
 * (each enabled by its own check box) and one output row label (picked by a radio group). Clicking
 * Add copies the field values into private fields, and because the button's DialogResult is OK,
 * the dialog closes with OK. The caller then reads the values through EntityName,
 * EntityDescription, GetInput and GetOutput. Those readers must run only after an Add click,
 * because the arrays are created there; rows not chosen read back as null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Entities
{
	public class AddEntityForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _nameLabel;
		private System.Windows.Forms.Label _descriptionLable;
		private System.Windows.Forms.TextBox _nameEdit;
		private System.Windows.Forms.TextBox _descriptionEdit;
		private System.Windows.Forms.Label _inputLabel;
		private System.Windows.Forms.Label _outputLabel;
		private System.Windows.Forms.CheckBox _row1Check;
		private System.Windows.Forms.CheckBox _row2Check;
		private System.Windows.Forms.CheckBox _row3Check;
		private System.Windows.Forms.TextBox _row1Edit;
		private System.Windows.Forms.TextBox _row2Edit;
		private System.Windows.Forms.TextBox _row3Edit;
		private System.Windows.Forms.Button _addBtn;
		private System.Windows.Forms.RadioButton _row1Radio;
		private System.Windows.Forms.RadioButton _row2Radio;
		private System.Windows.Forms.RadioButton _row3Radio;
		private System.Windows.Forms.TextBox _row1OEdit;
		private System.Windows.Forms.TextBox _row2OEdit;
		private System.Windows.Forms.TextBox _row3OEdit;

		// entity data
		private string _name;
		private string _description;
		/// <summary>
		/// One slot per input row; a slot stays null when that row's check box was unchecked at the
		/// Add click.
		/// </summary>
		private string[] _input;
		/// <summary>
		/// Three slots, but at most one is non-null: the one for the selected radio row.
		/// </summary>
		private string[] _output;

		// required designer variable
		private System.ComponentModel.IContainer components = null;

		public AddEntityForm()
		{
			// required for Windows Form Designer support
			InitializeComponent();
		}

		// row1 input check performed
		private void _row1Check_Click(object sender, System.EventArgs e)
		{
			// enable/disable input
			_row1Edit.ReadOnly = !_row1Check.Checked;
		}

		// row2 input check performed
		private void _row2Check_Click(object sender, System.EventArgs e)
		{
			// enable/disable input
			_row2Edit.ReadOnly = !_row2Check.Checked;
		}

		// row3 input check performed
		private void _row3Check_Click(object sender, System.EventArgs e)
		{
			// enable/disable input
			_row3Edit.ReadOnly = !_row3Check.Checked;
		}

		// row1 output check performed
		private void _row1Radio_Click(object sender, System.EventArgs e)
		{
			// Each radio handler refreshes all three output boxes, because selecting one radio
			// clears the others in its group; only the selected row stays editable, matching the
			// designer's start state (row 1 selected, rows 2 and 3 read-only).
			_row1OEdit.ReadOnly = !_row1Radio.Checked;
			_row2OEdit.ReadOnly = !_row2Radio.Checked;
			_row3OEdit.ReadOnly = !_row3Radio.Checked;
		}

		// row2 output check performed
		private void _row2Radio_Click(object sender, System.EventArgs e)
		{
			_row1OEdit.ReadOnly = !_row1Radio.Checked;
			_row2OEdit.ReadOnly = !_row2Radio.Checked;
			_row3OEdit.ReadOnly = !_row3Radio.Checked;
		}

		// row3 output check performed
		private void _row3Radio_Click(object sender, System.EventArgs e)
		{
			_row1OEdit.ReadOnly = !_row1Radio.Checked;
			_row2OEdit.ReadOnly = !_row2Radio.Checked;
			_row3OEdit.ReadOnly = !_row3Radio.Checked;
		}

		// add clicked
		private void _addBtn_Click(object sender, System.EventArgs e)
		{
			// extract entity values
			_name = null;
			_description = null;
			// New arrays on each click, so text from an earlier click is not kept; null entries
			// mark rows that were not chosen.
			_input = new string[3];
			_output = new string[3];

			_name = _nameEdit.Text;
			_description = _descriptionEdit.Text;
			// Reads Checked, not the ReadOnly flag set by the check handlers, so text typed into a
			// row before its box was unchecked is still skipped.
			if (_row1Check.Checked)
				_input[0] = _row1Edit.Text;
			if (_row2Check.Checked)
				_input[1] = _row2Edit.Text;
			if (_row3Check.Checked)
				_input[2] = _row3Edit.Text;

			// The else-if chain stores only one output; for example, with radio 2 selected,
			// _output ends as {null, text, null}.
			if (_row1Radio.Checked)
				_output[0] = _row1OEdit.Text;
			else if (_row2Radio.Checked)
				_output[1] = _row2OEdit.Text;
			else if (_row3Radio.Checked)
				_output[2] = _row3OEdit.Text;
		}

		// the entity name
		public string EntityName
		{get{return _name;}}

		// the entity description
		public string EntityDescription
		{get{return _description;}}

		// the input of a specific row
		public string GetInput(int index)
		{
			// Valid indexes are 0 to 2; any other index throws IndexOutOfRangeException.
			return _input[index];
		}

		// the output of a specific row
		public string GetOutput(int index)
		{
			return _output[index];
		}

		/// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddEntityForm));
            this._nameLabel = new System.Windows.Forms.Label();
            this._descriptionLable = new System.Windows.Forms.Label();
            this._nameEdit = new System.Windows.Forms.TextBox();
            this._descriptionEdit = new System.Windows.Forms.TextBox();
            this._inputLabel = new System.Windows.Forms.Label();
            this._outputLabel = new System.Windows.Forms.Label();
            this._row1Check = new System.Windows.Forms.CheckBox();
            this._row2Check = new System.Windows.Forms.CheckBox();
            this._row3Check = new System.Windows.Forms.CheckBox();
            this._row1Edit = new System.Windows.Forms.TextBox();
            this._row2Edit = new System.Windows.Forms.TextBox();
            this._row3Edit = new System.Windows.Forms.TextBox();
            this._row1OEdit = new System.Windows.Forms.TextBox();
            this._row2OEdit = new System.Windows.Forms.TextBox();
            this._row3OEdit = new System.Windows.Forms.TextBox();
            this._addBtn = new System.Windows.Forms.Button();
            this._row1Radio = new System.Windows.Forms.RadioButton();
            this._row2Radio = new System.Windows.Forms.RadioButton();
            this._row3Radio = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            //
            // _nameLabel
            //
            this._nameLabel.AutoSize = true;
            this._nameLabel.Location = new System.Drawing.Point(8, 15);
            this._nameLabel.Name = "_nameLabel";
            this._nameLabel.Size = new System.Drawing.Size(35, 13);
            this._nameLabel.TabIndex = 19;
            this._nameLabel.Text = "Name";
            //
            // _descriptionLable
            //
            this._descriptionLable.AutoSize = true;
            this._descriptionLable.Location = new System.Drawing.Point(8, 38);
            this._descriptionLable.Name = "_descriptionLable";
            this._descriptionLable.Size = new System.Drawing.Size(60, 13);
            this._descriptionLable.TabIndex = 21;
            this._descriptionLable.Text = "Description";
            //
            // _nameEdit
            //
            this._nameEdit.Location = new System.Drawing.Point(80, 12);
            this._nameEdit.Name = "_nameEdit";
            this._nameEdit.Size = new System.Drawing.Size(228, 20);
            this._nameEdit.TabIndex = 20;
            this._nameEdit.Text = "Entity";
            //
            // _descriptionEdit
            //
            this._descriptionEdit.Location = new System.Drawing.Point(80, 35);
            this._descriptionEdit.Multiline = true;
            this._descriptionEdit.Name = "_descriptionEdit";
            this._descriptionEdit.Size = new System.Drawing.Size(228, 94);
            this._descriptionEdit.TabIndex = 22;
            //
            // _inputLabel
            //
            this._inputLabel.AutoSize = true;
            this._inputLabel.Location = new System.Drawing.Point(8, 144);
            this._inputLabel.Name = "_inputLabel";
            this._inputLabel.Size = new System.Drawing.Size(31, 13);
            this._inputLabel.TabIndex = 23;
            this._inputLabel.Text = "Input";
            //
            // _outputLabel
            //
            this._outputLabel.AutoSize = true;
            this._outputLabel.Location = new System.Drawing.Point(269, 144);
            this._outputLabel.Name = "_outputLabel";
            this._outputLabel.Size = new System.Drawing.Size(39, 13);
            this._outputLabel.TabIndex = 30;
            this._outputLabel.Text = "Output";
            this._outputLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // _row1Check
            //
            this._row1Check.AutoSize = true;
            this._row1Check.Checked = true;
            this._row1Check.CheckState = System.Windows.Forms.CheckState.Checked;
            this._row1Check.Location = new System.Drawing.Point(11, 163);
            this._row1Check.Name = "_row1Check";
            this._row1Check.Size = new System.Drawing.Size(15, 14);
            this._row1Check.TabIndex = 24;
            this._row1Check.Click += new System.EventHandler(this._row1Check_Click);
            //
            // _row2Check
            //
            this._row2Check.AutoSize = true;
            this._row2Check.Checked = true;
            this._row2Check.CheckState = System.Windows.Forms.CheckState.Checked;
            this._row2Check.Location = new System.Drawing.Point(11, 189);
            this._row2Check.Name = "_row2Check";
            this._row2Check.Size = new System.Drawing.Size(15, 14);
            this._row2Check.TabIndex = 26;
            this._row2Check.Click += new System.EventHandler(this._row2Check_Click);
            //
            // _row3Check
            //
            this._row3Check.AutoSize = true;
            this._row3Check.Checked = true;
            this._row3Check.CheckState = System.Windows.Forms.CheckState.Checked;
            this._row3Check.Location = new System.Drawing.Point(11, 215);
            this._row3Check.Name = "_row3Check";
            this._row3Check.Size = new System.Drawing.Size(15, 14);
            this._row3Check.TabIndex = 28;
            this._row3Check.Click += new System.EventHandler(this._row3Check_Click);
            //
            // _row1Edit
            //
            this._row1Edit.Location = new System.Drawing.Point(32, 160);
            this._row1Edit.Name = "_row1Edit";
            this._row1Edit.Size = new System.Drawing.Size(125, 20);
            this._row1Edit.TabIndex = 25;
            //
            // _row2Edit
            //
            this._row2Edit.Location = new System.Drawing.Point(32, 186);
            this._row2Edit.Name = "_row2Edit";
            this._row2Edit.Size = new System.Drawing.Size(125, 20);
            this._row2Edit.TabIndex = 27;
            //
            // _row3Edit
            //
            this._row3Edit.Location = new System.Drawing.Point(32, 212);
            this._row3Edit.Name = "_row3Edit";
            this._row3Edit.Size = new System.Drawing.Size(125, 20);
            this._row3Edit.TabIndex = 29;
            //
            // _row1OEdit
            //
            this._row1OEdit.Location = new System.Drawing.Point(163, 160);
            this._row1OEdit.Name = "_row1OEdit";
            this._row1OEdit.Size = new System.Drawing.Size(125, 20);
            this._row1OEdit.TabIndex = 32;
            //
            // _row2OEdit
            //
            this._row2OEdit.Location = new System.Drawing.Point(163, 186);
            this._row2OEdit.Name = "_row2OEdit";
            this._row2OEdit.ReadOnly = true;
            this._row2OEdit.Size = new System.Drawing.Size(125, 20);
            this._row2OEdit.TabIndex = 34;
            //
            // _row3OEdit
            //
            this._row3OEdit.Location = new System.Drawing.Point(163, 212);
            this._row3OEdit.Name = "_row3OEdit";
            this._row3OEdit.ReadOnly = true;
            this._row3OEdit.Size = new System.Drawing.Size(125, 20);
            this._row3OEdit.TabIndex = 36;
            //
            // _addBtn
            //
            this._addBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._addBtn.Location = new System.Drawing.Point(120, 250);
            this._addBtn.Name = "_addBtn";
            this._addBtn.Size = new System.Drawing.Size(80, 24);
            this._addBtn.TabIndex = 37;
            this._addBtn.Text = "Add";
            this._addBtn.Click += new System.EventHandler(this._addBtn_Click);
            //
            // _row1Radio
            //
            this._row1Radio.AutoSize = true;
            this._row1Radio.Checked = true;
            this._row1Radio.Location = new System.Drawing.Point(294, 163);
            this._row1Radio.Name = "_row1Radio";
            this._row1Radio.Size = new System.Drawing.Size(14, 13);
            this._row1Radio.TabIndex = 31;
            this._row1Radio.TabStop = true;
            this._row1Radio.Click += new System.EventHandler(this._row1Radio_Click);
            //
            // _row2Radio
            //
            this._row2Radio.AutoSize = true;
            this._row2Radio.Location = new System.Drawing.Point(294, 189);
            this._row2Radio.Name = "_row2Radio";
            this._row2Radio.Size = new System.Drawing.Size(14, 13);
            this._row2Radio.TabIndex = 33;
            this._row2Radio.Click += new System.EventHandler(this._row2Radio_Click);
            //
            // _row3Radio
            //
            this._row3Radio.AutoSize = true;
            this._row3Radio.Location = new System.Drawing.Point(294, 215);
            this._row3Radio.Name = "_row3Radio";
            this._row3Radio.Size = new System.Drawing.Size(14, 13);
            this._row3Radio.TabIndex = 35;
            this._row3Radio.Click += new System.EventHandler(this._row3Radio_Click);
            //
            // AddEntityForm
            //
            this.AcceptButton = this._addBtn;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(320, 286);
            this.Controls.Add(this._row1Radio);
            this.Controls.Add(this._row2Radio);
            this.Controls.Add(this._row3Radio);
            this.Controls.Add(this._addBtn);
            this.Controls.Add(this._row3OEdit);
            this.Controls.Add(this._row2OEdit);
            this.Controls.Add(this._row1OEdit);
            this.Controls.Add(this._row3Edit);
            this.Controls.Add(this._row2Edit);
            this.Controls.Add(this._row1Edit);
            this.Controls.Add(this._row3Check);
            this.Controls.Add(this._row2Check);
            this.Controls.Add(this._row1Check);
            this.Controls.Add(this._outputLabel);
            this.Controls.Add(this._inputLabel);
            this.Controls.Add(this._descriptionEdit);
            this.Controls.Add(this._nameEdit);
            this.Controls.Add(this._descriptionLable);
            this.Controls.Add(this._nameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AddEntityForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Entity";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
	}
}
