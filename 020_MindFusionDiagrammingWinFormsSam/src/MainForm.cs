/*
 * Handles the Create button: it shows AddEntityForm and, when that returns OK, builds an entity on
 * the diagram. The entity is a 3-row, 4-column TableNode at (5,5), with the name as caption and
 * the description in Tag. It is grouped with two image nodes that serve as add and delete buttons
 * and are attached to its corner. Each row gets an input icon and label and an output icon and
 * label only for the values the dialog returned, plus anchor points only on those sides. On load,
 * the form hides disabled handles and uses automatic handles for modification.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using MindFusion.Drawing;
using MindFusion.Diagramming;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Entities
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList images;
		private MindFusion.Diagramming.Diagram diagram;
		private MindFusion.Diagramming.WinForms.DiagramView diagramView;

		public MainForm()
		{
			// required for Windows Form Designer support
			InitializeComponent();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// get entity attributes
			AddEntityForm frm = new AddEntityForm();
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here
			// and again after its values are read.
			if (frm.ShowDialog(this) != DialogResult.OK)
			{
				frm.Dispose();
				return;
			}

			// measure the geometry of the TableNode
			float rowHeight = diagram.TableRowHeight;
			float captionHeight = diagram.TableCaptionHeight;
			// Three data rows plus one extra row-high strip at the bottom for the buttons; for
			// example, caption 5 and row 6 give 5 + 24 = 29.
			float height = captionHeight + 4 * rowHeight;
			
			TableNode table = new TableNode(diagram);
			// The width matches the columns set below: two icon columns of rowHeight plus two text
			// columns of 15, so a rowHeight of 6 gives 42.
			table.Bounds = new RectangleF(5, 5, 30 + 2 * rowHeight, height);
			table.Caption = frm.EntityName;
			table.Tag = frm.EntityDescription;
			diagram.Nodes.Add(table);

			// Create Group containing the TableNode + Add + Delete buttons.
			Group entity = diagram.Factory.CreateGroup(table);

			// Add button
			RectangleF bounds = table.Bounds;
			ShapeNode button = new ShapeNode(diagram);
			// The button fills the bottom strip, 1.4 from the left edge; the delete button starts
			// at left + 2 + rowHeight, leaving a 0.6 gap after it.
			button.Bounds = new RectangleF(
				bounds.Left + 1.4F, bounds.Bottom - rowHeight, rowHeight, rowHeight);
			button.Transparent = true;
			button.Image = images.Images[3];
			button.ImageAlign = ImageAlign.Center;
			entity.AttachToCorner(button, 3);
			button.Locked = true;
			button.Tag = 1;	// 1 for add, 3 for delete
			diagram.Nodes.Add(button);

			// Delete button
			button = new ShapeNode(diagram);
			button.Bounds = new RectangleF(
				bounds.Left + 2 + rowHeight, bounds.Bottom - rowHeight, rowHeight, rowHeight);
			button.Transparent = true;
			button.Image = images.Images[4];
			button.ImageAlign = ImageAlign.Center;
			entity.AttachToCorner(button, 3);
			button.Locked = true;
			button.Tag = 3;
			diagram.Nodes.Add(button);

			// define brush of the header
			MindFusion.Drawing.LinearGradientBrush headerBrush = new MindFusion.Drawing.LinearGradientBrush(
				Color.FromArgb(224, 233, 233), Color.FromArgb(156, 170, 198), 90);
			ColorBlend headerColors = new ColorBlend(4);
			headerColors.Colors[0] = Color.FromArgb(224, 233, 233);
			headerColors.Colors[1] = Color.Black;
			headerColors.Colors[2] = Color.FromArgb(224, 233, 233);
			headerColors.Colors[3] = Color.FromArgb(102, 154, 204);
			headerColors.Positions[0] = 0;
			// Positions 1 and 2 are equal, so the colour jumps from black to light at the
			// caption's lower edge. The caption band fades light to black and the body fades light
			// to blue; with caption 5 and height 29, that edge is at about 0.17.
			headerColors.Positions[1] = captionHeight / height;
			headerColors.Positions[2] = captionHeight / height;
			headerColors.Positions[3] = 1;
			headerBrush.InterpolationColors = headerColors;
			table.Brush = headerBrush;

			// setup table
			table.RowCount = 3;
			table.ColumnCount = 4;
			table.Scrollable = false;
			table.EnabledHandles = AdjustmentHandles.Move;
			table.CellFrameStyle = CellFrameStyle.None;
			table.HandlesStyle = HandlesStyle.MoveOnly;
			
			// input and output columns
			table.Columns[0].Width = rowHeight;
			table.Columns[3].Width = rowHeight;
			table.Columns[1].Width = table.Columns[2].Width = 15;

			// define entity shape and text color
			table.Shape = SimpleShape.RoundedRectangle;
			table.CaptionBrush = new MindFusion.Drawing.SolidBrush(Color.White);
			
			// The input anchor accepts only incoming links and the output anchor only outgoing
			// ones. Row anchors are in percent of the row: inputs sit on its left side, outputs on
			// its right side.
			AnchorPoint inputAnchor =	new AnchorPoint(0, 50, true, false, Color.FromArgb(206, 0, 0), 0);
			AnchorPoint outputAnchor = new AnchorPoint(100, 50, false, true, Color.FromArgb(206, 0, 0), 3);
			
			// populate table
			ArrayList anchors = new ArrayList();
			for (int i = 0; i <= 2; i++)
			{	// specify anchors for populated rows
				// The list is reused for each row; a row with neither value gets an empty pattern
				// and so accepts no links.
				anchors.Clear();
                if (frm.GetInput(i) != null)
                {
                    table[0, i].ImageAlign = ImageAlign.Center;
                    table[0, i].Image = images.Images[0];
					table[1, i].Text = frm.GetInput(i);
					anchors.Add(inputAnchor.Clone());
				}
                if (frm.GetOutput(i) != null)
                {
                    table[3, i].ImageAlign = ImageAlign.Center;
                    table[3, i].Image = images.Images[1];
					table[2, i].Text = frm.GetOutput(i);
					// Right-aligned so the output label sits next to its icon in column 3.
					table[2, i].TextFormat.Alignment = StringAlignment.Far;
					anchors.Add(outputAnchor.Clone());
				}
				table.Rows[i].AnchorPattern = new AnchorPattern(
					(AnchorPoint [])anchors.ToArray(typeof(AnchorPoint)));
			}
			frm.Dispose();
		}

        private void Form1_Load(object sender, System.EventArgs e)
        {
            diagram.ShowDisabledHandles = false;
            diagramView.ModificationStart = MindFusion.Diagramming.ModificationStart.AutoHandles;
        }
    }
}
