using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    /// <summary>
    /// Shows the circuit's output value and its truth table: the table as a grid (inputs, then the
    /// highlighted Output column) and the same table as text.
    /// </summary>
    public class ResultForm : System.Windows.Forms.Form
    {
        private Label lblResult;
        private DataGridView grdTruthTable;
        private TextBox txtTruthTable;
        private Button btnClose;

        /// <summary>The truth table as text (clsBLL.GeneratedTruthTable).</summary>
        public string tt;
        /// <summary>The truth table rows: one column per input, then Output.</summary>
        public DataTable dT;
        public int inputsCount;

        public ResultForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The last added control is docked first, so the label takes the top, the button and text
        /// box take the bottom, and the grid fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblResult = new System.Windows.Forms.Label();
            this.grdTruthTable = new System.Windows.Forms.DataGridView();
            this.txtTruthTable = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblResult
            // 
            this.lblResult.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(360, 36);
            this.lblResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grdTruthTable
            // 
            this.grdTruthTable.AllowUserToAddRows = false;
            this.grdTruthTable.AllowUserToDeleteRows = false;
            this.grdTruthTable.ReadOnly = true;
            this.grdTruthTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdTruthTable.Name = "grdTruthTable";
            this.grdTruthTable.RowHeadersVisible = false;
            // 
            // txtTruthTable
            // 
            this.txtTruthTable.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtTruthTable.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.txtTruthTable.Multiline = true;
            this.txtTruthTable.Name = "txtTruthTable";
            this.txtTruthTable.ReadOnly = true;
            this.txtTruthTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTruthTable.Size = new System.Drawing.Size(360, 90);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(360, 28);
            this.btnClose.Text = "Close";
            // 
            // ResultForm
            // 
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(360, 360);
            this.Controls.Add(this.grdTruthTable);
            this.Controls.Add(this.txtTruthTable);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblResult);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ResultForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Circuit Result";
            this.Load += new System.EventHandler(this.ResultForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>Shows the circuit's output; -15 means the circuit gave no value.</summary>
        public void SetResult(string result)
        {
            lblResult.Text = result == clsBLL.None.ToString() ? "Result: none (no terminator, or a loop)" : "Result: " + result;
        }

        /// <summary>Shows the truth table text.</summary>
        public void SetData(string table)
        {
            // Null gives an empty box; both "a\nb" and "a\r\nb" become "a\r\nb", the line break a
            // multiline TextBox shows.
            txtTruthTable.Text = (table ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        /// <summary>dT and inputsCount are set after SetData, so the grid is filled when the form opens.</summary>
        private void ResultForm_Load(object sender, System.EventArgs e)
        {
            grdTruthTable.DataSource = dT;
            Text = "Circuit Result: truth table of " + inputsCount + (inputsCount == 1 ? " input" : " inputs");
            // Columns from inputsCount on are outputs; with 3 inputs, column 3 is highlighted.
            for (int i = inputsCount; i < grdTruthTable.Columns.Count; i++)
            {
                grdTruthTable.Columns[i].DefaultCellStyle.BackColor = Color.LightYellow;
                grdTruthTable.Columns[i].DefaultCellStyle.Font = new Font(grdTruthTable.Font, FontStyle.Bold);
            }
        }
    }
}
