using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.Telephony;
using Xunit;

namespace Tests.Part014
{
	public class TelephonyTests
	{
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Private).GetValue(owner);

		private static void Call(object owner, Type type, string name, params object[] args)
		{
			try
			{
				type.GetMethod(name, Private, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(owner, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		private static void Mouse(DiagramView view, string method, PointF doc, int clicks = 1)
		{
			Point p = view.DocToClient(doc);
			Call(view, typeof(DiagramView), method, new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0));
		}

		/// <summary>A click as the view gets it: press and release at one place.</summary>
		private static void Click(DiagramView view, PointF doc)
		{
			Mouse(view, "OnMouseDown", doc);
			Mouse(view, "OnMouseUp", doc);
		}

		private static void DoubleClick(DiagramView view, PointF doc)
		{
			Click(view, doc);
			Mouse(view, "OnMouseDown", doc, 2);
			Mouse(view, "OnMouseDoubleClick", doc, 2);
			Mouse(view, "OnMouseUp", doc, 2);
		}

		/// <summary>Runs the action; when the TextForm it opens is up, types the text and presses OK.</summary>
		private static string AnswerTextForm(string text, System.Action action)
		{
			string title = null;
			var timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				TextForm dialog = Application.OpenForms.OfType<TextForm>().FirstOrDefault(f => f.Visible);
				if (dialog == null)
					return;
				timer.Stop();
				title = dialog.Text;
				dialog.TheText = text;
				dialog.AcceptButton.PerformClick();
			};
			timer.Start();
			action();
			timer.Dispose();
			return title;
		}

		/// <summary>Selects the step type in the list and clicks the diagram there; returns the new step.</summary>
		private static ShapeNode CreateStep(MainForm form, int type, PointF at)
		{
			ListView list = Field<ListView>(form, "lvTypes");
			list.SelectedItems.Clear();
			list.Items[type].Selected = true;
			Click(Field<DiagramView>(form, "diagramView"), at);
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

				Click(view, new PointF(101, 108));
				Call(view, typeof(DiagramView), "OnKeyDown", new KeyEventArgs(Keys.Delete));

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
				Assert.Equal("Enter Recepient", AnswerTextForm("sales@example.org", () => DoubleClick(view, new PointF(101, 308))));
				Assert.Equal("Enter Link Text", AnswerTextForm("on hold", () =>
				{
					Mouse(view, "OnMouseDown", new PointF(101, 108));
					Mouse(view, "OnMouseMove", new PointF(101, 200));
					Mouse(view, "OnMouseUp", new PointF(101, 308));
				}));

				diagram.SaveToFile(file, true);
				Call(form, typeof(MainForm), "menuItem2_Click", form, EventArgs.Empty);
				Assert.Empty(diagram.Nodes);
				diagram.LoadFromFile(file);
				File.Delete(file);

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
