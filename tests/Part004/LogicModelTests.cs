/*
 * Drives the logic-model form: a palette of table templates, three container columns tagged 0 to
 * 2, links dragged between table rows, context-menu row adding and deleting confirmed through
 * message boxes, window resizing, and in-place cell editing. Each test creates its own Form1 in a
 * using block and shows it before working with view coordinates. The helpers build on one another:
 * Drop and CellCentre give the points, Choose and LinkTwoRows reuse them, and LinkTwoRows shows
 * the form itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LogicModel;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using Xunit;
using static Tests.Support;

namespace Tests.Part004
{
	public class LogicModelTests
	{
		/// <summary>Drops the palette's template (by caption) on the view at the point, as a drag from the palette does.</summary>
		private static TableNode Drop(Form1 form, string caption, PointF doc)
		{
			DiagramView view = Field<DiagramView>(form, "diagramView1");
			NodeListView palette = Field<NodeListView>(form, "nodeListView1");
			// The template is found at the same position as its caption in the palette's labels
			// list. An unknown caption gives IndexOf -1, and the indexer then throws
			// ArgumentOutOfRangeException.
			DiagramNode template = Field<List<DiagramNode>>(palette, "nodes")[Field<List<string>>(palette, "labels").IndexOf(caption)];
			// The view centres a dropped node on the pointer: aim so that its top left corner lands on the point.
			doc = new PointF(doc.X + template.Bounds.Width / 2, doc.Y + template.Bounds.Height / 2);
			DropNode(view, template, view.DocToClient(doc));
			// This assumes the drop appended the new table as the diagram's last node.
			return (TableNode)Field<Diagram>(form, "diagram1").Nodes.Last();
		}

		private static ContainerNode Column(Form1 form, int tag) =>
			Field<Diagram>(form, "diagram1").Nodes.OfType<ContainerNode>().Single(c => (int)c.Tag == tag);

		/// <summary>
		/// fx and fy are fractions of the rectangle's size; (0.1, 0.05) is 10% in from the left and
		/// 5% down from the top.
		/// </summary>
		private static PointF Inside(RectangleF r, float fx, float fy) => new PointF(r.X + r.Width * fx, r.Y + r.Height * fy);

		/// <summary>Answers a message box with the button.</summary>
		private static Action<Form> Press(string button) => box => box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();

		private static PointF CellCentre(TableNode table, int row)
		{
			RectangleF b = table.Bounds;
			// Aims 5 units in from the right edge and at the middle of the row under the caption.
			// With top 0, caption 25 and rows of 20, row 2 gives Y 25 + 2.5 × 20 = 75.
			return new PointF(b.Right - 5, b.Y + table.CaptionHeight + (row + 0.5f) * table.RowHeight);
		}

		/// <summary>Right-clicks the row's cell and chooses the context menu's item.</summary>
		private static void Choose(Form1 form, TableNode table, int row, int item)
		{
			DiagramView view = Field<DiagramView>(form, "diagramView1");
			var menu = Field<ContextMenuStrip>(form, "cMenu");
			// The right-button press and release on the cell come first, then the menu's
			// ItemClicked handler is called directly with the chosen item instead of opening the
			// menu.
			Mouse(view, "OnMouseDown", CellCentre(table, row), MouseButtons.Right);
			Mouse(view, "OnMouseUp", CellCentre(table, row), MouseButtons.Right);
			Call(form, "cMenu_ItemClicked", menu, new ToolStripItemClickedEventArgs(menu.Items[item]));
		}

		/// <summary>Shows the form, drops Resources and Activities at the top of the first two columns and links
		/// their rows 0 to 0 and 2 to 4 by dragging.</summary>
		private static DiagramLink[] LinkTwoRows(Form1 form, out TableNode resources, out TableNode activities)
		{
			form.Show();
			DiagramView view = Field<DiagramView>(form, "diagramView1");
			resources = Drop(form, "Resources", Inside(Column(form, 0).Bounds, 0.1f, 0.05f));
			activities = Drop(form, "Activities", Inside(Column(form, 1).Bounds, 0.1f, 0.05f));
			// Each drag starts on a resources row and ends on an activities row, so each makes one
			// link from that row.
			Drag(view, CellCentre(resources, 0), CellCentre(activities, 0));
			Drag(view, CellCentre(resources, 2), CellCentre(activities, 4));
			return Field<Diagram>(form, "diagram1").Links.ToArray();
		}

		[Fact]
		public void StartShowsSixTemplatesAndThreeContainersSideBySide()
		{
			using (var form = new Form1())
			{
				form.Show();
				NodeListView palette = Field<NodeListView>(form, "nodeListView1");
				Assert.Equal(new[] { "Investment", "Resources", "Activities", "Participants", "Students", "Teachers" },
					Field<List<string>>(palette, "labels"));
				// Index 5 is the Teachers template, and its column 1 holds the row texts.
				var teachers = (TableNode)Field<List<DiagramNode>>(palette, "nodes")[5];
				Assert.Equal(new[] { "Qalification", "Experience", "Organizational Skills", "Extra Income", "Connections", "Community Work" },
					Enumerable.Range(0, teachers.RowCount).Select(row => teachers[1, row].Text));
				ContainerNode[] columns = { Column(form, 0), Column(form, 1), Column(form, 2) };
				Assert.Equal(new[] { "Input", "Output", "Outcomes" }, columns.Select(c => c.Caption));
				// Strict comparisons: the three columns are left to right with gaps between them.
				Assert.True(columns[0].Bounds.Right < columns[1].Bounds.Left && columns[1].Bounds.Right < columns[2].Bounds.Left);
				// The view's client rectangle converted into diagram units, the area shown on
				// screen.
				RectangleF visible = Field<DiagramView>(form, "diagramView1").ClientToDoc(Field<DiagramView>(form, "diagramView1").ClientRectangle);
				Assert.All(columns, c => Assert.True(visible.Contains(c.Bounds)));
			}
		}

		[Fact]
		public void TemplateDroppedIntoAContainerLandsInsideItAndOneDroppedBetweenStaysFree()
		{
			using (var form = new Form1())
			{
				form.Show();
				PointF corner = Inside(Column(form, 0).Bounds, 0.1f, 0.2f);
				TableNode table = Drop(form, "Investment", corner);
				Assert.Same(Column(form, 0), table.Container);
				DiagramView view = Field<DiagramView>(form, "diagramView1");
				Point expected = view.DocToClient(corner), actual = view.DocToClient(table.Bounds.Location);
				// The requested and actual corners, in pixels, may differ by at most 1 summed over
				// X and Y.
				Assert.InRange(Math.Abs(expected.X - actual.X) + Math.Abs(expected.Y - actual.Y), 0, 1);
				// Sized to its text: the caption over four rows, narrower than the template.
				Assert.Equal(25 + 4 * 20, table.Bounds.Height, 3);
				Assert.True(table.Bounds.Width < 50 && table.Bounds.Width > 10);
				// Column 1's Tag holds each row's index.
				Assert.Equal(new object[] { 0, 1, 2, 3 }, Enumerable.Range(0, 4).Select(r => table[1, r].Tag));

				RectangleF input = Column(form, 0).Bounds, output = Column(form, 1).Bounds;
				// The X is midway across the gap between Input and Output, so the point lies in
				// neither container.
				TableNode free = Drop(form, "Students", new PointF((input.Right + output.Left) / 2, input.Y + 20));
				Assert.Null(free.Container);
			}
		}

		[Fact]
		public void LinkDrawnBetweenTablesGetsThreeHorizontalCascadingSegments()
		{
			using (var form = new Form1())
			{
				form.Show();
				DiagramView view = Field<DiagramView>(form, "diagramView1");
				TableNode a = Drop(form, "Investment", Inside(Column(form, 0).Bounds, 0.1f, 0.2f));
				TableNode b = Drop(form, "Activities", Inside(Column(form, 1).Bounds, 0.2f, 0.3f));
				Drag(view, CellCentre(a, 1), CellCentre(b, 2));
				DiagramLink link = Field<Diagram>(form, "diagram1").Links.Single();
				Assert.Same(a, link.Origin);
				Assert.Same(b, link.Destination);
				Assert.Equal(3, link.SegmentCount);
				Assert.Equal(4, link.ControlPoints.Count);
				// The first segment is horizontal, leaving the origin row sideways.
				Assert.Equal(link.ControlPoints[0].Y, link.ControlPoints[1].Y);
			}
		}

		[Fact]
		public void LinksDrawnFromTwoRowsEndOnThoseRowsAndFollowTheTable()
		{
			using (var form = new Form1())
			{
				DiagramLink[] links = LinkTwoRows(form, out TableNode resources, out TableNode activities);
				DiagramView view = Field<DiagramView>(form, "diagramView1");
				System.Action<PointF, TableNode, int> onRow = (p, table, row) =>
				{
					// The row's top is the table's Y plus the caption plus row × row height. Each
					// link end must lie within that row's height, exactly on the table's left or
					// right edge.
					float top = table.Bounds.Y + table.CaptionHeight + row * table.RowHeight;
					Assert.InRange(p.Y, top, top + table.RowHeight);
					Assert.Contains(p.X, new[] { table.Bounds.Left, table.Bounds.Right });
				};
				System.Action check = () =>
				{
					onRow(links[0].StartPoint, resources, 0);
					onRow(links[0].EndPoint, activities, 0);
					onRow(links[1].StartPoint, resources, 2);
					onRow(links[1].EndPoint, activities, 4);
				};
				Assert.Equal(2, links.Length);
				check();

				// Moved by its caption, the table takes the link ends with its rows.
				PointF caption = new PointF(activities.GetCenter().X, activities.Bounds.Y + activities.CaptionHeight / 2);
				float y = activities.Bounds.Y;
				Drag(view, caption, new PointF(caption.X, caption.Y + 30));
				// A 30-unit drag is allowed to end 29 to 31 units lower.
				Assert.InRange(activities.Bounds.Y - y, 29, 31);
				check();
			}
		}

		[Fact]
		public void AddAndDeleteRowChangeTheTablesRowsAndRenumberTheTags()
		{
			using (var form = new Form1())
			{
				form.Show();
				TableNode table = Drop(form, "Investment", Inside(Column(form, 0).Bounds, 0.1f, 0.2f));
				// Menu item 0 adds a row and item 1 deletes the clicked row after a confirmation.
				System.Action<int, int> choose = (row, item) => Choose(form, table, row, item);

				choose(0, 0);
				Assert.Equal(5, table.RowCount);
				Assert.Equal("[edit text]", table[1, 4].Text);
				// The new row's column-0 image is the same object as the table's Tag.
				Assert.Same(table.Tag, table[0, 4].Image);
				Assert.Equal(4, table[1, 4].Tag);

				// Dialogs runs the action and answers the message box it raises. No leaves the
				// rows as they were; Yes deletes row 1.
				Dialogs(() => choose(1, 1), Press("No"));
				Assert.Equal(5, table.RowCount);
				Dialogs(() => choose(1, 1), Press("Yes"));
				Assert.Equal(new[] { "People", "Technology", "Space", "[edit text]" }, Enumerable.Range(0, 4).Select(r => table[1, r].Text));
				// The tags are renumbered to match the new row positions after the deletion.
				Assert.Equal(new object[] { 0, 1, 2, 3 }, Enumerable.Range(0, 4).Select(r => table[1, r].Tag));
			}
		}

		[Fact]
		public void DeletingALinkedRowTakesItsLinkAndAnotherLinkStaysOnItsRow()
		{
			using (var form = new Form1())
			{
				DiagramLink[] links = LinkTwoRows(form, out TableNode resources, out TableNode activities);
				// Deleting resources row 0 removes links[0], which started there, and keeps
				// links[1].
				Dialogs(() => Choose(form, resources, 0, 1), Press("Yes"));
				Assert.Same(links[1], Field<Diagram>(form, "diagram1").Links.Single());
				// The second link's row 2 is now row 1.
				float top = resources.Bounds.Y + resources.CaptionHeight + resources.RowHeight;
				Assert.InRange(links[1].StartPoint.Y, top, top + resources.RowHeight);
			}
		}

		[Fact]
		public void ResizingTheWindowMovesTheContainersWithTheirTablesAndRoutesTheLinks()
		{
			using (var form = new Form1())
			{
				form.Show();
				DiagramView view = Field<DiagramView>(form, "diagramView1");
				TableNode a = Drop(form, "Investment", Inside(Column(form, 0).Bounds, 0.1f, 0.2f));
				TableNode b = Drop(form, "Activities", Inside(Column(form, 1).Bounds, 0.2f, 0.3f));
				// Press on table a and release on table b with no move in between; the test then
				// treats the result as a single link.
				Mouse(view, "OnMouseDown", CellCentre(a, 1));
				Mouse(view, "OnMouseUp", CellCentre(b, 2));
				RectangleF before = Column(form, 1).Bounds, tableBefore = b.Bounds;

				form.Size = new Size(1200, 800);
				RectangleF visible = view.ClientToDoc(view.ClientRectangle);
				RectangleF after = Column(form, 1).Bounds;
				// The columns keep their proportions of the visible width: column 1 is 27% wide
				// and starts 36% in. A 400-unit view gives a width of 108 starting 144 from the
				// left.
				Assert.Equal(visible.Width * 0.27f, after.Width, 3);
				Assert.Equal(visible.Left + visible.Width * 0.36f, after.Left, 3);
				// The table moved sideways by the same amount as its container.
				Assert.Equal(tableBefore.X + after.X - before.X, b.Bounds.X, 3);
				// The routed link runs from the origin's right side to the destination's left side in
				// horizontal and vertical steps.
				PointF[] points = Field<Diagram>(form, "diagram1").Links.Single().ControlPoints.ToArray();
				Assert.Equal(a.Bounds.Right, points.First().X, 3);
				Assert.Equal(b.Bounds.Left, points.Last().X, 3);
				Assert.Equal(points[points.Length - 2].Y, points.Last().Y, 3);
				// Each pair of neighbouring points shares an X or a Y, so every segment is
				// horizontal or vertical.
				Assert.All(points.Zip(points.Skip(1), (p, q) => p.X == q.X || p.Y == q.Y), Assert.True);
			}
		}

		[Fact]
		public void DoubleClickOnACellEditsItsText()
		{
			using (var form = new Form1())
			{
				form.Show();
				DiagramView view = Field<DiagramView>(form, "diagramView1");
				TableNode table = Drop(form, "Investment", Inside(Column(form, 0).Bounds, 0.1f, 0.2f));
				// A left double-click on row 2 opens an editor that holds that row's text.
				Mouse(view, "OnMouseDoubleClick", CellCentre(table, 2), MouseButtons.Left, 2);
				TextBox box = view.Controls.OfType<TextBox>().Single();
				Assert.Equal("Technology", box.Text);
				box.Text = "Tools";
				// Passing true keeps the typed text, so the cell changes.
				view.EndEdit(true);
				Assert.Equal("Tools", table[1, 2].Text);
			}
		}
	}
}
