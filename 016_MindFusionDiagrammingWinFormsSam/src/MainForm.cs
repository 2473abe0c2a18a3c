/*
 * Lets the user draw tables and choose each cell's value from a drop-down list instead of typing
 * it. A cell click stores the table, column and row in the form's fields and starts in-place
 * editing. The view then asks for an edit control, so the shared combo box is placed over the cell
 * and set to the item matching the cell's text. When editing ends, the selected item is written
 * back to the stored cell and the combo box is hidden.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.InteractiveTable
{
    public class MainForm : Form
    {
        /// <summary>
        /// Column and row of the cell being edited; -1 means no cell has been clicked yet.
        /// </summary>
        private int _row = -1, _col = -1;
        private TableNode _table;
        private System.ComponentModel.IContainer components;
        private ComboBox _comboBox;
        private Diagram diagram;
        private DiagramView diagramView;
        public MainForm()
        {
            InitializeComponent();
            // A note node, locked so the user can't move or edit it.
            ShapeNode comment = new ShapeNode(diagram);
            comment.Bounds = new System.Drawing.RectangleF(5, 5, 80, 40);
            comment.Brush = new SolidBrush(System.Drawing.Color.White);
            comment.Text = "This sample shows how to use a combo box with values available for a table's cell. Draw a table here and click on its cells to display the combo box.";
            comment.Locked = true;
            comment.Transparent = true;
            diagram.Nodes.Add(comment);
        }
        private void diagram_CellClicked(object sender, CellEventArgs e)
        {
            // The list is sorted, so item 0 is the empty string; CreateEditControl replaces this
            // with a matching item if one exists.
            _comboBox.SelectedIndex = 0;
            _row = e.Row;
            _col = e.Column;
            _table = e.Table;
            // Starting the edit raises CreateEditControl, which supplies the combo box.
            diagramView.BeginEdit((InplaceEditable)e.Cell);
        }

        private void diagram_NodeCreated(object sender, NodeEventArgs e)
        {
            TableNode table = e.Node as TableNode;
            table.Brush = new LinearGradientBrush(System.Drawing.Color.FromArgb(224, 233, 233), System.Drawing.Color.FromArgb(90, 121, 165), 30);
            table.CaptionBrush = new SolidBrush(System.Drawing.Color.FromArgb(0, 52, 102));
            table.TextBrush = new SolidBrush(System.Drawing.Color.White);
            table.CellTextBrush = new SolidBrush(System.Drawing.Color.FromArgb(45, 57, 86));

            if (table != null)
            {
                // Makes the column almost as wide as the table, then sets the first column to size
                // its own width.
                table.ColumnWidth = table.Bounds.Width - 1;
                table.Columns[0].ColumnStyle = ColumnStyle.AutoWidth;
            }
        }

        private void diagramView_CreateEditControl(object sender, InPlaceEditEventArgs e)
        {
            TableNode.Cell item = e.Item as TableNode.Cell;

            if (item != null)
            {
                // The edit rectangle is in document units and must be converted to client pixels
                // so the combo box sits exactly over the cell.
                System.Drawing.RectangleF rectangle = e.Item.GetEditRect(e.Item as DiagramItem, System.Drawing.PointF.Empty);

                _comboBox.Bounds = diagramView.DocToClient(rectangle);
                _comboBox.BackColor = System.Drawing.Color.FromArgb(224, 233, 233);
                _comboBox.Visible = true;
                e.EditControl = _comboBox;

                // Looks for the item whose text equals the cell's text; if none matches, the empty
                // item set on click stays selected.
                for (int i = 0; i < _comboBox.Items.Count; i++)
                {
                    if (_comboBox.Items[i].ToString() == item.Text)
                    {
                        _comboBox.SelectedIndex = i;
                        return;
                    }
                }
            }

        }

        private void diagramView_DestroyEditControl(object sender, InPlaceEditEventArgs e)
        {
            // Nothing is written back until a cell click has recorded a target cell.
            if (_col != -1 && _row != -1 && _table != null)
            {
                // The indexer takes the column first, then the row; choosing the empty item clears
                // the cell.
                _table[_col, _row].Text = _comboBox.Items[_comboBox.SelectedIndex].ToString();
            }
            _comboBox.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this._comboBox = new System.Windows.Forms.ComboBox();
            this.diagram = new MindFusion.Diagramming.Diagram();
            this.diagramView = new MindFusion.Diagramming.WinForms.DiagramView();
            this.SuspendLayout();
            // 
            // _comboBox
            // 
            this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBox.Items.AddRange(new object[] {
            "",
            "Bear",
            "Eagle",
            "Elephant",
            "Mouse",
            "Whale"});
            this._comboBox.Location = new System.Drawing.Point(80, 417);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(111, 21);
            this._comboBox.Sorted = true;
            this._comboBox.TabIndex = 1;
            this._comboBox.Visible = false;
            // 
            // diagram
            // 
            this.diagram.BackBrush = new MindFusion.Drawing.SolidBrush("#FFF2FFDE");
            this.diagram.CellFrameStyle = MindFusion.Diagramming.CellFrameStyle.Flat;
            this.diagram.TableColumnCount = 1;
            this.diagram.TableNodeStyle.Brush = new MindFusion.Drawing.SolidBrush("#FFFFFFFF");
            this.diagram.TablesScrollable = true;
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoFontFallback;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
            this.diagram.TextFormat = stringFormat1;
            this.diagram.NodeCreated += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeCreated);
            this.diagram.CellClicked += new System.EventHandler<MindFusion.Diagramming.CellEventArgs>(this.diagram_CellClicked);
            // 
            // diagramView
            // 
            this.diagramView.Behavior = MindFusion.Diagramming.Behavior.DrawTables;
            this.diagramView.Diagram = this.diagram;
            this.diagramView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diagramView.Location = new System.Drawing.Point(0, 0);
            this.diagramView.Name = "diagramView";
            this.diagramView.Size = new System.Drawing.Size(784, 562);
            this.diagramView.TabIndex = 2;
            this.diagramView.Text = "diagramView1";
            this.diagramView.DestroyEditControl += new System.EventHandler<MindFusion.Diagramming.WinForms.InPlaceEditEventArgs>(this.diagramView_DestroyEditControl);
            this.diagramView.CreateEditControl += new System.EventHandler<MindFusion.Diagramming.WinForms.InPlaceEditEventArgs>(this.diagramView_CreateEditControl);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this._comboBox);
            this.Controls.Add(this.diagramView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: Interactive Table";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
