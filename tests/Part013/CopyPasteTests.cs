/*
 * Tests the CopyPaste sample's MainForm by pressing its buttons and answering any dialogs they
 * open. Draw builds a fixed selection of two linked nodes plus an unselected third, and the copy,
 * cut and paste tests measure their results against it; each paste moves the copies 10 further.
 * Export and import use the form's file dialogs: PressWithFile presets the folder and file name,
 * then Answering presses the button, accepts or closes each dialog that opens and returns them.
 * Files go in a temp folder that is deleted in finally.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.VB.CopyPaste;
using Xunit;
using static Tests.Support;

namespace Tests.Part013
{
    public class CopyPasteTests
    {
        private static MainForm Start() => Shown(new MainForm());

        private static void Press(MainForm form, string button) => Field<Button>(form, button).PerformClick();

        /// <summary>Two linked actors and a third node, all of them selected but the third.</summary>
        private static Diagram Draw(MainForm form, out DiagramNode a, out DiagramNode b, out DiagramLink link)
        {
            Diagram diagram = Field<Diagram>(form, "_diagram");
            // a sits at (10, 10) and b at (60, 10), both 20x30; the paste and export expectations
            // below are these positions moved.
            a = diagram.Factory.CreateShapeNode(10, 10, 20, 30);
            b = diagram.Factory.CreateShapeNode(60, 10, 20, 30);
            diagram.Factory.CreateShapeNode(10, 80, 20, 30);
            link = diagram.Factory.CreateDiagramLink(a, b);
            // The selection is cleared first, so that exactly a, b and the link end up selected.
            diagram.Selection.Clear();
            a.Selected = true;
            b.Selected = true;
            link.Selected = true;
            return diagram;
        }

        /// <summary>Presses the button; each dialog it opens is answered by its accept button or closed, and returned.</summary>
        private static List<Form> Answering(MainForm form, string button) => Dialogs(() => Press(form, button), open =>
        {
            // Dialogs with an accept button are accepted; all others are closed.
            if (open.AcceptButton != null)
                open.AcceptButton.PerformClick();
            else
                open.Close();
        });

        /// <summary>Chooses the file in the file dialog as a user would, then presses the button.</summary>
        private static List<Form> PressWithFile(MainForm form, string button, string dialog, string file)
        {
            // The dialog lists the file's own folder, which holds no pictures: under Mono, pressing Open
            // while it makes thumbnails of a folder's pictures can lock up.
            Field<FileDialog>(form, dialog).InitialDirectory = Path.GetDirectoryName(file);
            // The file name is set before the button is pressed, so accepting the dialog picks
            // this file.
            Field<FileDialog>(form, dialog).FileName = file;
            return Answering(form, button);
        }

        /// <summary>A file name in a new folder of its own.</summary>
        private static string TempFile() => Path.Combine(Directory.CreateDirectory(TempPath("part013")).FullName, "selection.fxd");

        /// <summary>Draws the two linked actors, lets the step change the drawn link, exports the selection and imports
        /// the file into a second form, whose diagram it returns.</summary>
        private static Diagram ExportedAndImported(System.Action<DiagramLink> change, out DiagramLink drawn)
        {
            string file = TempFile();
            try
            {
                // One form exports and the other imports, so the import lands in an empty diagram.
                MainForm form = Start(), other = Start();
                Draw(form, out DiagramNode a, out DiagramNode b, out drawn);
                // The change runs after Draw and before the export, so the link is exported in its
                // changed form.
                change(drawn);
                PressWithFile(form, "_btnExport", "_sfd", file);
                PressWithFile(other, "_btnImport", "_ofd", file);
                return Field<Diagram>(other, "_diagram");
            }
            finally
            {
                // Deleting the folder recursively removes the exported file whether the test
                // passes or throws.
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        /// <summary>Draws a node by dragging on empty canvas from client point (50, 50) to (120, 150).</summary>
        private static void DrawByDragging(DiagramView view)
        {
            // A click count of 1 on down and up and 0 on move makes a single press, drag and
            // release across 70x100 client pixels.
            Call(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
            Call(view, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 120, 150, 0));
            Call(view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 120, 150, 0));
        }

        [Fact]
        public void ANodeDrawnWithTheMouseIsAGradientActor()
        {
            MainForm form = Start();
            DiagramView view = Field<DiagramView>(form, "_diagramView");
            DrawByDragging(view);

            ShapeNode node = Assert.IsType<ShapeNode>(Assert.Single(Field<Diagram>(form, "_diagram").Nodes));
            // Same checks that the node uses the exact Actor shape instance that is registered
            // under that id.
            Assert.Same(Shape.FromId("Actor"), node.Shape);
            Assert.IsType<MindFusion.Drawing.LinearGradientBrush>(Field<Diagram>(form, "_diagram").ShapeNodeStyle.Brush);
            Assert.Equal(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, view.SmoothingMode);
        }

        [Fact]
        public void AClickOnTheActorsTorsoSelectsIt()
        {
            MainForm form = Start();
            DiagramView view = Field<DiagramView>(form, "_diagramView");
            DrawByDragging(view);
            DiagramNode node = Field<Diagram>(form, "_diagram").Nodes.Single();
            // A point 20 beyond the node's bottom right corner is outside it, so the click must
            // leave the node unselected.
            Click(view, new PointF(node.Bounds.Right + 20, node.Bounds.Bottom + 20));
            Assert.False(node.Selected);

            // The torso runs down the middle from the head (the top 30%) to the hips.
            Click(view, new PointF(node.Bounds.X + node.Bounds.Width / 2, node.Bounds.Y + node.Bounds.Height / 2));
            Assert.True(node.Selected);
        }

        [Fact]
        public void CopyThenPasteAddsGreenCopiesOfTheSelectionTenFurtherEachTime()
        {
            MainForm form = Start();
            Diagram diagram = Draw(form, out DiagramNode a, out DiagramNode b, out DiagramLink link);

            Press(form, "_btnCopy");
            // The paste puts copies 10 right and 10 down: a from (10, 10) comes back at (20, 20)
            // and b from (60, 10) at (70, 20).
            Press(form, "_btnPaste");

            Assert.Equal(5, diagram.Nodes.Count);
            Assert.Equal(2, diagram.Links.Count);
            // The pasted items become the selection, so the copies are read from it.
            DiagramNode[] pasted = diagram.Selection.Items.OfType<DiagramNode>().ToArray();
            Assert.Equal(new[] { new RectangleF(20, 20, 20, 30), new RectangleF(70, 20, 20, 30) }, pasted.Select(n => n.Bounds));
            Assert.All(pasted, n => Assert.Equal(Color.ForestGreen.ToArgb(), n.Pen.Color.ToArgb()));
            DiagramLink copy = Assert.Single(diagram.Selection.Items.OfType<DiagramLink>());
            Assert.Equal(new[] { pasted[0], pasted[1] }, new[] { copy.Origin, copy.Destination });
            // Only the copies are coloured; the original a keeps a null pen.
            Assert.Null(a.Pen);

            Press(form, "_btnPaste");
            Assert.Equal(7, diagram.Nodes.Count);
            // A second paste of the same copy moves another 10, so a's copy starts at (30, 30),
            // and 5 + 2 gives 7 nodes.
            Assert.Equal(new PointF(30, 30), diagram.Selection.Items.OfType<DiagramNode>().First().Bounds.Location);
        }

        [Fact]
        public void CutTakesTheSelectionAwayAndAnotherDiagramPastesItInPlace()
        {
            MainForm form = Start(), other = Start();
            Diagram diagram = Draw(form, out DiagramNode a, out DiagramNode b, out DiagramLink link);

            Press(form, "_btnCut");
            // Only the unselected third node remains, and the link was removed along with its
            // nodes.
            Assert.Equal(1, diagram.Nodes.Count);
            Assert.Empty(diagram.Links);

            Press(other, "_btnPaste");
            Diagram target = Field<Diagram>(other, "_diagram");
            // The other form pastes the cut nodes at their original bounds.
            Assert.Equal(new[] { a.Bounds, b.Bounds }, target.Nodes.Select(n => n.Bounds));
            // The single link must end at the second node pasted, which is b's copy.
            Assert.Equal(target.Nodes[1], Assert.Single(target.Links).Destination);
        }

        [Fact]
        public void ExportThenImportBringsBackTheSelectedNodesAndTheirLink()
        {
            Diagram target = ExportedAndImported(link => { }, out _);

            // Export puts the copies 10 off, import another 10.
            Assert.Equal(new[] { new RectangleF(30, 30, 20, 30), new RectangleF(80, 30, 20, 30) }, target.Nodes.Select(n => n.Bounds));
            DiagramLink imported = Assert.Single(target.Links);
            Assert.Equal(target.Nodes.ToArray(), new[] { imported.Origin, imported.Destination });
            // Both nodes and the link come in selected.
            Assert.Equal(3, target.Selection.Items.Count);
        }

        [Fact]
        public void AnExportedAndImportedLinkKeepsItsBendsOnlyMoved()
        {
            Diagram target = ExportedAndImported(link =>
            {
                // Out of a's bottom, under both nodes and up into b's bottom.
                link.SegmentCount = 3;
                // The route leaves a's bottom centre (20, 40), drops to y 50, runs to x 70 and
                // rises into b's bottom centre (70, 40).
                link.ControlPoints[0] = new PointF(20, 40);
                link.ControlPoints[1] = new PointF(20, 50);
                link.ControlPoints[2] = new PointF(70, 50);
                link.ControlPoints[3] = new PointF(70, 40);
            }, out DiagramLink drawn);

            DiagramLink imported = Assert.Single(target.Links);
            // Every bend moves by the same (20, 20) as the nodes, 10 on export and 10 on import,
            // so the route keeps its shape.
            Assert.Equal(drawn.ControlPoints.Select(p => new PointF(p.X + 20, p.Y + 20)), imported.ControlPoints);
        }

        [Fact]
        public void ExportWithNothingSelectedAsksForASelection()
        {
            MainForm form = Start();
            List<Form> dialogs = Answering(form, "_btnExport");
            // With nothing selected, export opens a single message dialog with this text.
            Assert.Equal("Select items to export", MessageOf(Assert.Single(dialogs)));
        }

        [Fact]
        public void ImportOfABrokenFileShowsItsErrorAndAddsNothing()
        {
            string file = TempFile();
            try
            {
                // The XML names a node class that does not exist, so the import cannot read the
                // file.
                File.WriteAllText(file, "<Diagram><Nodes><Node Class=\"NoSuchNode\"/></Nodes></Diagram>");
                MainForm form = Start();
                List<Form> dialogs = PressWithFile(form, "_btnImport", "_ofd", file);
                // Only one dialog yields a message, and it must say that the file is not a
                // diagram.
                Assert.Contains("is not a diagram", dialogs.Select(MessageOf).Single(m => m != null));
                Assert.Empty(Field<Diagram>(form, "_diagram").Nodes);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }
    }
}
