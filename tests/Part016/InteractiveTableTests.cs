using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.InteractiveTable;
using Xunit;
using static Tests.Support;

namespace Tests.Part016
{
	public class InteractiveTableTests
	{
		[Fact]
		public void DrawnTableIsStyledAndTheComboEditWritesTheChosenAnimalIntoTheCell()
		{
			using (var form = new MainForm())
			{
				form.Show();
				Diagram diagram = Field<Diagram>(form, "diagram");
				DiagramView view = Field<DiagramView>(form, "diagramView");
				ComboBox combo = Field<ComboBox>(form, "_comboBox");
				Assert.True(((ShapeNode)diagram.Nodes.Single()).Locked);

				// Drawing on empty space makes a one-column table that NodeCreated styles.
				Drag(view, new PointF(100, 20), new PointF(140, 60));
				TableNode table = diagram.Nodes.OfType<TableNode>().Single();
				Assert.Equal(1, table.ColumnCount);
				Assert.Equal(MindFusion.Diagramming.ColumnStyle.AutoWidth, table.Columns[0].ColumnStyle);
				Assert.Equal(Color.FromArgb(0, 52, 102), table.CaptionBrush.MainColor);
				Assert.IsType<MindFusion.Drawing.LinearGradientBrush>(table.Brush);

				// A click on the third row opens the combo box over that cell.
				RectangleF b = table.Bounds;
				var cell = new RectangleF(b.X, b.Y + table.CaptionHeight + 2 * table.RowHeight, b.Width, table.RowHeight);
				PointF click = new PointF(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
				Click(view, click);
				Assert.True(combo.Visible);
				Rectangle cellPixels = view.DocToClient(cell);
				Assert.Equal(cellPixels.Location, combo.Location);
				Assert.Equal(cellPixels.Width, combo.Width);

				// Picking an animal and clicking elsewhere in the view ends the edit; the cell shows the animal.
				combo.SelectedItem = "Whale";
				Click(view, new PointF(180, 100));
				Assert.Equal("Whale", table[0, 2].Text);
				Assert.Equal("", table[0, 1].Text);
				Assert.False(combo.Visible);
			}
		}
	}
}
