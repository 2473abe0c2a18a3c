/*
 * Drives the genealogy form against an ODBC test database and checks both the diagram and the
 * stored rows. Open can empty the Person and FlowChart tables first, then sets the form's private
 * connection to the test database and shows the form. AddPerson creates a shape node and calls the
 * form's node-created handler, filling in the person dialog that handler opens. Query runs one SQL
 * statement on a fresh connection, both to reset tables and to read back what the form wrote. The
 * later tests call context-menu and modified handlers directly on forms that are never shown.
 */
using System;
using System.Data.Odbc;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.VB.Genealogy;
using Xunit;
using static Tests.Support;

namespace Tests.Part021
{
	// Modal dialogs and the shared test database: run alone, not beside other classes' forms.
	[CollectionDefinition("Part021", DisableParallelization = true)]
	public class Part021Collection
	{
	}

	// Runs against the MariaDB database genealogy_test that 021_…/db/setup.sh creates.
	[Collection("Part021")]
	public class GenealogyTests
	{
		private const string TestDb = "Driver={MariaDB Unicode};Server=localhost;Database=genealogy_test;User=genealogy;Password=genealogy;";

		/// <summary>
		/// Each call opens its own connection and returns the first column of the first row, or
		/// null when no row comes back; the DELETE calls ignore the result.
		/// </summary>
		private static object Query(string sql)
		{
			using (var conn = new OdbcConnection(TestDb))
			{
				conn.Open();
				return new OdbcCommand(sql, conn).ExecuteScalar();
			}
		}

		// A main form on the emptied test database, shown (so loaded) when asked.
		private static MainForm Open(bool empty)
		{
			// Emptying both tables gives each test a known start. The reopen in the save test
			// passes false so that the first form's tree survives.
			if (empty)
			{
				Query("DELETE FROM Person");
				Query("DELETE FROM FlowChart");
			}
			// Show raises the form's Load event, so the test connection string has to be set
			// before it.
			var form = new MainForm();
			Field<OdbcConnection>(form, "_dbConn").ConnectionString = TestDb;
			form.Show();
			return form;
		}

		// Fills in the person dialog and presses OK.
		private static void Person(Form dialog, string name, bool male, Image photo)
		{
			// The string indexer of Controls looks only at the dialog's direct children, by
			// control Name.
			dialog.Controls["nameBox"].Text = name;
			((RadioButton)dialog.Controls[male ? "maleButton" : "femaleButton"]).Checked = true;
			((PictureBox)dialog.Controls["photoBox"]).Image = photo;
			// Setting DialogResult on a modal form closes it, so the waiting handler continues as
			// if OK had been pressed.
			dialog.DialogResult = DialogResult.OK;
		}

		private static ShapeNode AddPerson(MainForm form, string name, bool male, Image photo)
		{
			var diagram = Field<Diagram>(form, "_diagram");
			// Each new node sits 40 units to the right of the last one, based on the node count:
			// the first at x 10, the second at x 50.
			ShapeNode node = diagram.Factory.CreateShapeNode(new RectangleF(10 + diagram.Nodes.Count * 40, 10, 30, 25));
			// The handler is called directly instead of drawing with the mouse, and Dialogs
			// answers the person dialog while the handler waits on it.
			Dialogs(() => Call(form, "diagram_NodeCreated", diagram, new NodeEventArgs(node)), d => Person(d, name, male, photo));
			return node;
		}

		[Fact]
		public void DrawingANodeStoresThePersonAndItsId()
		{
			using (MainForm form = Open(true))
			{
				ShapeNode node = AddPerson(form, "Ada", false, null);

				// The handler stores a Person in the node's Tag, and its Id is the key used to
				// read the row back.
				var person = (Person)node.Tag;
				Assert.True(person.Id > 0);
				Assert.Equal("Ada", Query("SELECT Name FROM Person WHERE ID = " + person.Id));
				Assert.Equal(0, Convert.ToInt32(Query("SELECT Male FROM Person WHERE ID = " + person.Id)));
				Assert.Equal("Ada", node.Text);
				Assert.Equal(Color.Pink.ToArgb(), node.Brush.MainColor.ToArgb());
			}
		}

		[Fact]
		public void ClosingSavesTheTreeAndTheNextStartShowsItWithPhotos()
		{
			// The ids are taken from the first form's nodes because the second form rebuilds its
			// nodes from the database and must return them in the same order.
			int adam, eve;
			using (MainForm form = Open(true))
			{
				ShapeNode a = AddPerson(form, "Adam", true, null);
				ShapeNode e = AddPerson(form, "Eve", false, new Bitmap(20, 30));
				var diagram = Field<Diagram>(form, "_diagram");
				DiagramLink link = diagram.Factory.CreateDiagramLink(a, e);
				// Choosing the parent option gives a link that reloads with a green pen and a
				// pointer arrowhead.
				Dialogs(() => Call(form, "diagram_LinkCreated", diagram, new LinkEventArgs(link)), d =>
				{
					((RadioButton)d.Controls["parentButton"]).Checked = true;
					d.DialogResult = DialogResult.OK;
				});
				adam = ((Person)a.Tag).Id;
				eve = ((Person)e.Tag).Id;
				form.Close();
			}
			// Closing the form writes exactly one FlowChart row for the whole diagram.
			Assert.Equal(1, Convert.ToInt32(Query("SELECT COUNT(*) FROM FlowChart")));

			using (MainForm form = Open(false))
			{
				var diagram = Field<Diagram>(form, "_diagram");
				Assert.Equal(new[] { adam, eve }, diagram.Nodes.Select(n => ((Person)n.Tag).Id));
				var e = (ShapeNode)diagram.Nodes[1];
				Assert.Equal("Eve", e.Text);
				// The photo goes through the database and comes back at its original 20 by 30
				// size.
				Assert.Equal(new Size(20, 30), e.Image.Size);
				DiagramLink link = Assert.Single(diagram.Links);
				Assert.Equal(Color.Green.ToArgb(), link.Pen.Color.ToArgb());
				Assert.Same(ArrowHeads.PointerArrow, link.HeadShape);
			}
		}

		[Fact]
		public void PropertiesUpdateThePersonInTheDatabase()
		{
			using (MainForm form = Open(true))
			{
				ShapeNode node = AddPerson(form, "Bob", true, new Bitmap(8, 8));
				// The context-menu handlers act on the node held in pointedBox, so that field is
				// set before the menu item is raised.
				SetField(form, "pointedBox", node);
				Dialogs(() => Raise(form, "MenuItem1_Click"), d => Person(d, "Bea", false, null));

				int id = ((Person)node.Tag).Id;
				Assert.Equal("Bea", Query("SELECT Name FROM Person WHERE ID = " + id));
				// Saving a null photo leaves DBNull in the Photo column.
				Assert.Equal(DBNull.Value, Query("SELECT Photo FROM Person WHERE ID = " + id));
				Assert.Equal("Bea", node.Text);
			}
		}

		[Fact]
		public void ShowRelativesCopiesNeighboursAndMovingACopyMovesTheMainNode()
		{
			// This form is never shown and Query is never called, so the nodes and their Person
			// tags exist only in memory.
			using (var form = new MainForm())
			{
				var diagram = Field<Diagram>(form, "_diagram");
				var local = Field<Diagram>(form, "_localDiagram");
				ShapeNode a = diagram.Factory.CreateShapeNode(new RectangleF(10, 10, 30, 25));
				ShapeNode b = diagram.Factory.CreateShapeNode(new RectangleF(10, 60, 30, 25));
				// This third node has no link to b, so it checks that only b's neighbours are
				// copied.
				diagram.Factory.CreateShapeNode(new RectangleF(60, 60, 30, 25)).Tag = new Person { Id = 3 };
				a.Tag = new Person { Id = 1 };
				b.Tag = new Person { Id = 2 };
				diagram.Factory.CreateDiagramLink(a, b);
				SetField(form, "pointedBox", b);
				Raise(form, "MenuItem2_Click");

				// The local diagram lists the pointed node first, then its one linked neighbour,
				// along with the link between them.
				Assert.Equal(new object[] { b.Tag, a.Tag }, local.Nodes.Select(n => n.Tag));
				Assert.Single(local.Links);
				DiagramNode copy = local.FindNode(b.Tag);
				copy.Bounds = new RectangleF(50, 100, 30, 25);
				// The modified handler of the local diagram applies the copy's new bounds to the
				// main node that has the same tag.
				Call(form, "localDiagram_NodeModified", local, new NodeEventArgs(copy));
				Assert.Equal(new RectangleF(50, 100, 30, 25), b.Bounds);
			}
		}

		[Fact]
		public void DeletingIsRefused()
		{
			using (var form = new MainForm())
			{
				var view = Field<DiagramView>(form, "_view");
				ShapeNode node = view.Diagram.Factory.CreateShapeNode(new RectangleF(10, 10, 30, 25));
				node.Selected = true;
				// ProcessCmdKey is called with Delete and an empty Message, and the selected node
				// must remain.
				Call(view, "ProcessCmdKey", new Message(), Keys.Delete);
				Assert.Single(view.Diagram.Nodes);
			}
		}
	}
}
