using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.Entities;
using Xunit;
using static Tests.Support;

namespace Tests.Part020
{
	public class EntitiesTests
	{
		/// <summary>Clicks Create; once the dialog is up, the answer fills it in and closes it.</summary>
		private static void Create(MainForm form, Action<Form> answer) => Dialogs(() => Raise(form, "button1_Click"), answer);

		/// <summary>Fills the dialog like a user: name, input rows by their check boxes, the output row by its radio button, then Add.</summary>
		private static Action<Form> Answer(string name, string[] inputs, int outputRow, string output)
		{
			return dialog =>
			{
				Field<TextBox>(dialog, "_nameEdit").Text = name;
				for (int i = 0; i < 3; i++)
				{
					Field<CheckBox>(dialog, "_row" + (i + 1) + "Check").Checked = inputs[i] != null;
					Field<TextBox>(dialog, "_row" + (i + 1) + "Edit").Text = inputs[i] ?? "";
				}
				Field<RadioButton>(dialog, "_row" + (outputRow + 1) + "Radio").Checked = true;
				Field<TextBox>(dialog, "_row" + (outputRow + 1) + "OEdit").Text = output;
				Field<Button>(dialog, "_addBtn").PerformClick();
			};
		}

		[Fact]
		public void CreateBuildsTableRowsFromTheDialogWithAnchorsOnTheSides()
		{
			using (var form = new MainForm())
			{
				form.Show();
				Diagram diagram = Field<Diagram>(form, "diagram");
				Create(form, Answer("Customer", new[] { "id", null, "name" }, 1, "orders"));

				TableNode table = diagram.Nodes.OfType<TableNode>().Single();
				Assert.Equal("Customer", table.Caption);
				Assert.Equal(3, table.RowCount);
				Assert.Equal(4, table.ColumnCount);
				Assert.Equal(new[] { "id", "", "name" }, Enumerable.Range(0, 3).Select(r => table[1, r].Text));
				Assert.Equal(new[] { "", "orders", "" }, Enumerable.Range(0, 3).Select(r => table[2, r].Text));
				Assert.Equal(new[] { true, false, true }, Enumerable.Range(0, 3).Select(r => table[0, r].Image != null));
				Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(r => table[3, r].Image != null));
				Assert.Equal(StringAlignment.Far, table[2, 1].TextFormat.Alignment);
				Assert.Equal(StringAlignment.Center, table[2, 0].TextFormat.Alignment);

				// Inputs take links in on the row's left side, the output sends them from its right side.
				AnchorPoint input = table.Rows[0].AnchorPattern.Points.Single();
				AnchorPoint output = table.Rows[1].AnchorPattern.Points.Single();
				Assert.Empty(table.Rows[1].AnchorPattern.Points.Where(p => p.AllowIncoming));
				Assert.True(input.AllowIncoming && !input.AllowOutgoing && output.AllowOutgoing && !output.AllowIncoming);
				Assert.Equal(new PointF(0, 50), new PointF(input.X, input.Y));
				Assert.Equal(new PointF(100, 50), new PointF(output.X, output.Y));

				// The add and delete icons are attached to the table's group.
				Assert.Equal(2, table.SubordinateGroup.AttachedNodes.Count);
				Assert.Equal(3, diagram.Nodes.Count);
			}
		}

		[Fact]
		public void EntitiesMoveWithTheirGroupAndLinksSnapToRowAnchors()
		{
			using (var form = new MainForm())
			{
				form.Show();
				Diagram diagram = Field<Diagram>(form, "diagram");
				DiagramView view = Field<DiagramView>(form, "diagramView");
				Create(form, Answer("A", new[] { "x", null, null }, 0, "out"));
				Create(form, Answer("B", new[] { "p", "q", null }, 2, "r"));
				TableNode a = (TableNode)diagram.Nodes[0], b = (TableNode)diagram.Nodes[3];

				// Dragging B by its caption moves it and its icons.
				DiagramNode icon = b.SubordinateGroup.AttachedNodes[0];
				RectangleF iconBefore = icon.Bounds, before = b.Bounds;
				Drag(view, new PointF(b.Bounds.X + 10, b.Bounds.Y + 2), new PointF(b.Bounds.X + 90, b.Bounds.Y + 42));
				float dx = b.Bounds.X - before.X, dy = b.Bounds.Y - before.Y;
				Assert.InRange(dx, 79, 81);
				Assert.InRange(dy, 39, 41);
				Assert.Equal(iconBefore.X + dx, icon.Bounds.X, 3);
				Assert.Equal(iconBefore.Y + dy, icon.Bounds.Y, 3);

				// A link drawn from A's output row to B's second input row snaps to both anchors:
				// the right side of A's first row and the left side of B's second row.
				float caption = diagram.TableCaptionHeight, row = diagram.TableRowHeight;
				Drag(view, new PointF(a.Bounds.Right - 3, a.Bounds.Y + caption + 1), new PointF(b.Bounds.X + 3, b.Bounds.Y + caption + row + 2));
				DiagramLink link = diagram.Links.Single();
				Assert.Same(a, link.Origin);
				Assert.Same(b, link.Destination);
				Assert.Equal(new PointF(a.Bounds.Right, a.Bounds.Y + caption + row / 2), link.StartPoint);
				Assert.Equal(new PointF(b.Bounds.Left, b.Bounds.Y + caption + row * 1.5f), link.EndPoint);
			}
		}

		[Fact]
		public void ClickingTheAddOrDeleteIconLeavesTheLinksAsTheyWere()
		{
			using (var form = new MainForm())
			{
				form.Show();
				Diagram diagram = Field<Diagram>(form, "diagram");
				DiagramView view = Field<DiagramView>(form, "diagramView");
				Create(form, Answer("A", new[] { "x", "y", "z" }, 2, "out"));
				TableNode table = diagram.Nodes.OfType<TableNode>().Single();

				// The icons are locked: a press on one falls through to the table, but a click draws no link.
				foreach (DiagramNode icon in table.SubordinateGroup.AttachedNodes)
				{
					Click(view, new PointF(icon.Bounds.X + icon.Bounds.Width / 2, icon.Bounds.Y + icon.Bounds.Height / 2));
					Assert.Empty(diagram.Links);
				}
			}
		}

		[Fact]
		public void ClosingTheDialogWithoutAddCreatesNothing()
		{
			using (var form = new MainForm())
			{
				form.Show();
				Create(form, dialog => dialog.Close());
				Assert.Empty(Field<Diagram>(form, "diagram").Nodes);
			}
		}
	}
}
