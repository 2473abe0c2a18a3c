/*
 * Loads a shipped Visio stencil into the VisioStencils sample's MainForm and checks the palette,
 * dropping, drawing and loading errors. LoadStencil is invoked on the form by name. Palette state
 * is read from the NodeListView's labels and nodes fields, which must follow the stencil's master
 * order. The drawing test builds its own VisioNode in a pixel-unit diagram and scans a bitmap to
 * find where the shape painted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.VisioStencils;
using Xunit;
using static Tests.Support;

namespace Tests.Part009
{
    public class VisioStencilsTests
    {
        // The runner's own folder is not below the stencil folder, so the tests load the shipped file by path.
        private static readonly string Countries =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Redistributable", "VisioStencils", "Countries.vsx");

        private static void LoadStencil(MainForm form, string file) => Call(form, "LoadStencil", file);

        /// <summary>
        /// The palette's labels field is read directly so the names can be compared as an ordered
        /// list.
        /// </summary>
        private static List<string> PaletteLabels(MainForm form) => Field<List<string>>(Field<NodeListView>(form, "nodeListView"), "labels");

        [Fact]
        public void ShippedStencilFillsThePaletteWithItsMastersByName()
        {
            var form = new MainForm();
            LoadStencil(form, Countries);

            var expected = new[] { "France", "Italy", "Spain", "Iceland", "Greece" };
            Assert.Equal(expected, PaletteLabels(form));
            var nodes = Field<List<DiagramNode>>(Field<NodeListView>(form, "nodeListView"), "nodes");
            // Each palette node is a VisioNode whose content points to its master; the masters'
            // universal names must match the labels position by position.
            Assert.Equal(expected, nodes.Cast<VisioNode>().Select(n => n.Content.Master.UniversalName));
            // A palette node has its master's size in the diagram's millimetres: Iceland's straight
            // sides are 0.8 in long and its arcs bulge 0.2 in out on either end, 0.5 in high.
            Assert.Equal(1.2f * 25.4f, nodes[3].Bounds.Width, 2);
            // Width 0.8 + 2 × 0.2 = 1.2 in gives 30.48 mm and height 0.5 in gives 12.7 mm, both
            // checked to two decimals.
            Assert.Equal(0.5f * 25.4f, nodes[3].Bounds.Height, 2);
        }

        [Fact]
        public void DroppingAPaletteNodeCreatesThatShapeWhereItIsDropped()
        {
            var form = new MainForm();
            LoadStencil(form, Countries);
            var view = Field<DiagramView>(form, "diagramView");
            Diagram diagram = Field<Diagram>(form, "diagram");
            DiagramNode italy = Field<List<DiagramNode>>(Field<NodeListView>(form, "nodeListView"), "nodes")[1];
            var created = new List<DiagramNode>();
            // Recording NodeCreated shows that the drop raises the event once, for the node it
            // adds.
            diagram.NodeCreated += (s, e) => created.Add(e.Node);

            // Point (200, 150) is in the view's client pixels; it is converted with ClientToDoc
            // below before it is compared with the node centre.
            DropNode(view, italy, new Point(200, 150));

            var node = Assert.IsType<VisioNode>(Assert.Single(diagram.Nodes));
            Assert.Equal(new[] { node }, created);
            // The drop must create a new node rather than move the palette's own instance into the
            // diagram.
            Assert.NotSame(italy, node);
            Assert.Equal("Italy", node.Content.Master.UniversalName);
            Assert.Equal(italy.Bounds.Size, node.Bounds.Size);
            PointF drop = view.ClientToDoc(new Point(200, 150));
            Assert.Equal(drop.X, node.GetCenter().X, 2);
            Assert.Equal(drop.Y, node.GetCenter().Y, 2);
        }

        [Fact]
        public void ANodeFromAMasterDrawsItsGeometryInsideItsBounds()
        {
            VisioStencil stencil = VisioStencil.LoadFromXml(Countries);
            // Pixel units let the node's bounds be compared directly with positions in the 100x100
            // bitmap.
            var diagram = new Diagram { MeasureUnit = MeasureUnit.Pixel };
            var node = new VisioNode(diagram) { Content = VisioContent.Create(stencil, "France") };
            node.Bounds = new RectangleF(20, 30, 60, 40);
            var bounds = Rectangle.Round(node.Bounds);

            using (var bitmap = new Bitmap(100, 100))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    node.Draw(new MindFusion.Drawing.GdiGraphics(g), new RenderOptions());
                }
                var painted = new List<Point>();
                // Any pixel that differs from the white background counts as painted.
                for (int x = 0; x < 100; x++)
                    for (int y = 0; y < 100; y++)
                        if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                            painted.Add(new Point(x, y));
                // Inflating by one pixel allows for rounding at the edges of the outline.
                Assert.All(painted, p => Assert.True(Rectangle.Inflate(bounds, 1, 1).Contains(p), p.ToString()));
                // The outline spans the bounds, is filled with the master's colour, and is not a rectangle:
                // the top left corner lies outside France's outline.
                Assert.InRange(painted.Min(p => p.X), bounds.Left - 1, bounds.Left + 1);
                Assert.InRange(painted.Max(p => p.X), bounds.Right - 1, bounds.Right + 1);
                Assert.InRange(painted.Min(p => p.Y), bounds.Top - 1, bounds.Top + 1);
                Assert.InRange(painted.Max(p => p.Y), bounds.Bottom - 1, bounds.Bottom + 1);
                // (50, 50) is the middle of the 60x40 bounds placed at (20, 30); colours are
                // compared as ARGB.
                Assert.Equal(ColorTranslator.FromHtml("#7BA7D9").ToArgb(), bitmap.GetPixel(50, 50).ToArgb());
                // Two pixels in from the top left corner is inside the bounds but outside the
                // outline, so it must stay white.
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(bounds.Left + 2, bounds.Top + 2).ToArgb());
            }
        }

        [Fact]
        public void AFileThatIsNotAStencilLeavesThePaletteAsItWas()
        {
            var form = new MainForm();
            LoadStencil(form, Countries);
            string notes = Path.GetTempFileName();
            // The file is well-formed XML but not a stencil, so loading it must fail with
            // FileLoadException.
            File.WriteAllText(notes, "<notes>not a stencil</notes>");
            try
            {
                Assert.Throws<FileLoadException>(() => LoadStencil(form, notes));
                // Five is the number of masters from the earlier load, so the failed load left the
                // palette unchanged.
                Assert.Equal(5, PaletteLabels(form).Count);
            }
            finally
            {
                // The temp file is removed even when an assert fails.
                File.Delete(notes);
            }
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            var form = new MainForm();
            form.Show();
            // The exit menu handler is raised by name; because a shown form is disposed when it
            // closes, IsDisposed shows that it closed.
            Raise(form, "menuItemExit_Click");
            Assert.True(form.IsDisposed);
        }
    }
}
