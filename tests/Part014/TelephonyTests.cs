/*
 * Drives the Telephony sample's MainForm through its private fields and simulated mouse and key
 * input. It checks step creation, deleting a step, refused in-place edits, and a save, clear and
 * load round trip. A step is made as a user makes one: CreateStep selects a row in the type list
 * and clicks the diagram, then finds the new node by its int tag. DoubleClick and AnswerTextForm
 * handle the sample's text dialogs, which open on a double click or after a link is drawn. Each
 * test builds and shows its own form inside a using block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.Telephony;
using Xunit;
using static Tests.Support;

namespace Tests.Part014
{
	public class TelephonyTests
	{
		/// <summary>
		/// Replays a real double click in order: one ordinary click first, then a second press, the
		/// double-click event and a release, each reported with a click count of 2.
		/// </summary>
		private static void DoubleClick(DiagramView view, PointF doc)
		{
			Click(view, doc);
			foreach (string method in new[] { "OnMouseDown", "OnMouseDoubleClick", "OnMouseUp" })
				Mouse(view, method, doc, clicks: 2);
		}

		/// <summary>Runs the action; when the TextForm it opens is up, types the text and presses OK. Returns its title.</summary>
		private static string AnswerTextForm(string text, System.Action action)
		{
			string title = null;
			Dialogs(action, dialog =>
			{
				title = dialog.Text;
				((TextForm)dialog).TheText = text;
				dialog.AcceptButton.PerformClick();
			});
			return title;
		}

		/// <summary>Selects the step type in the list and clicks the diagram there; returns the new step.</summary>
		private static ShapeNode CreateStep(MainForm form, int type, PointF at)
		{
			ListView list = Field<ListView>(form, "lvTypes");
			// Cleared first so that only the requested type is selected and an earlier choice
			// cannot win.
			list.SelectedItems.Clear();
			list.Items[type].Selected = true;
			Click(Field<DiagramView>(form, "diagramView"), at);
			// The step carries its type index as a boxed int tag. type.Equals is false for null or
			// non-int tags, and Last takes the newest when one type is placed twice.
			return Field<Diagram>(form, "diagram").Nodes.OfType<ShapeNode>().Last(n => type.Equals(n.Tag));
		}

		[Fact]
		public void ClickCreatesTheSelectedStepWithItsAttachmentsAndRemovesTheHint()
		{
			using (var form = new MainForm())
			{
				form.Show();
				Diagram diagram = Field<Diagram>(form, "diagram");
				Assert.Equal(12, Field<ListView>(form, "lvTypes").Items.Count);
				Assert.NotNull(diagram.FindNode(42));

				ShapeNode play = CreateStep(form, 2, new PointF(100, 100));
				Assert.Null(diagram.FindNode(42));
				Assert.Equal("Play", play.Text);
				// The click point (100, 100) falls inside these bounds, which run from 84 to 118
				// across and from 84 to 132 down.
				Assert.Equal(new RectangleF(84, 84, 34, 48), play.Bounds);
				Assert.NotNull(play.Image);
				var label = (ShapeNode)play.SubordinateGroup.AttachedNodes.Single();
				Assert.Equal("Choose a sound file...", label.Text);
				Assert.Same(play.SubordinateGroup, label.MasterGroup);

				ShapeNode input = CreateStep(form, 3, new PointF(300, 100));
				Assert.Equal("Input", input.Text);
				var table = (TableNode)input.SubordinateGroup.AttachedNodes.Single();
				Assert.Equal(new[] { "length", "timeout", "cancel" }, Enumerable.Range(0, 3).Select(r => table[0, r].Text));
				Assert.Equal(4, diagram.Nodes.Count);
			}
		}

		[Fact]
		public void DeletingAStepRemovesItsAttachedNodes()
		{
			using (var form = new MainForm())
			{
				form.Show();
				Diagram diagram = Field<Diagram>(form, "diagram");
				DiagramView view = Field<DiagramView>(form, "diagramView");
				CreateStep(form, 2, new PointF(100, 100));
				ShapeNode start = CreateStep(form, 0, new PointF(100, 300));

				// (101, 108) lies inside the Play step's bounds from (84, 84) to (118, 132), so
				// this click selects it before Delete is pressed.
				Click(view, new PointF(101, 108));
				Call(view, "OnKeyDown", new KeyEventArgs(Keys.Delete));

				Assert.Same(start, diagram.Nodes.Single());
			}
		}

		[Fact]
		public void InPlaceEditingIsRefusedForStepsAndSettingNames()
		{
			using (var form = new MainForm())
			{
				form.Show();
				DiagramView view = Field<DiagramView>(form, "diagramView");
				ShapeNode input = CreateStep(form, 3, new PointF(100, 100));
				var table = (TableNode)input.SubordinateGroup.AttachedNodes.Single();

				DoubleClick(view, new PointF(101, 108));
				Assert.False(view.IsEditing);
				// X + 25 falls in the table's first column, which holds the setting names, and
				// must stay read-only. X + 65 falls in the next column, which opens an editor.
				DoubleClick(view, new PointF(table.Bounds.X + 25, table.Bounds.Y + 8));
				Assert.False(view.IsEditing);
				DoubleClick(view, new PointF(table.Bounds.X + 65, table.Bounds.Y + 8));
				Assert.True(view.IsEditing);
			}
		}

		[Fact]
		public void SaveThenLoadKeepsStepsLinksAndTexts()
		{
			string file = Path.Combine(Path.GetTempPath(), "telephony-test.tel");
			using (var form = new MainForm())
			{
				form.Show();
				Diagram diagram = Field<Diagram>(form, "diagram");
				DiagramView view = Field<DiagramView>(form, "diagramView");
				CreateStep(form, 2, new PointF(100, 100));
				CreateStep(form, 7, new PointF(100, 300));
				// (101, 308) hits the EMail step placed at (100, 300). The text typed into its
				// dialog becomes the step's tooltip, as the check after loading shows.
				Assert.Equal("Enter Recepient", AnswerTextForm("sales@example.org", () => DoubleClick(view, new PointF(101, 308))));
				Assert.Equal("Enter Link Text", AnswerTextForm("on hold", () =>
				{
					// Pressing on Play and releasing on EMail draws a link, after which the sample
					// asks for the link's text.
					Mouse(view, "OnMouseDown", new PointF(101, 108));
					Mouse(view, "OnMouseMove", new PointF(101, 200));
					Mouse(view, "OnMouseUp", new PointF(101, 308));
				}));

				diagram.SaveToFile(file, true);
				Raise(form, "menuItem2_Click");
				Assert.Empty(diagram.Nodes);
				diagram.LoadFromFile(file);
				File.Delete(file);

				// Tags come back as boxed ints, so 2.Equals(n.Tag) still finds each step after
				// loading.
				ShapeNode play = diagram.Nodes.OfType<ShapeNode>().Single(n => 2.Equals(n.Tag));
				ShapeNode mail = diagram.Nodes.OfType<ShapeNode>().Single(n => 7.Equals(n.Tag));
				Assert.Equal(new[] { "Play", "EMail" }, new[] { play.Text, mail.Text });
				Assert.NotNull(play.Image);
				Assert.Equal("sales@example.org", mail.ToolTip);
				DiagramLink link = diagram.Links.Single();
				Assert.Equal("on hold", link.Text);
				Assert.Same(play, link.Origin);
				Assert.Same(mail, link.Destination);
				Assert.Equal("Choose a sound file...", ((ShapeNode)play.SubordinateGroup.AttachedNodes.Single()).Text);
				Assert.Equal(AdjustmentHandles.Move, play.EnabledHandles);
			}
		}
	}
}
