/*
 * Runs the Reflections sample's MainForm to check the nodes it loads, the reflection drawn under a
 * node, and its mouse and drop behaviour. Each test gets a fresh form that is disposed through
 * IDisposable. The ReflectiveNode type is looked up by name in the sample's assembly, so node
 * types are checked without a compile-time reference to it. Drags and clicks pass diagram points
 * to Support helpers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.Reflections;
using MindFusion.Drawing;
using Xunit;
using static Tests.Support;

namespace Tests.Part011
{
    /// <summary>Part 011's jobs through its MainForm: the starting diagram, mouse drags, drops, and the reflections drawn.</summary>
    public class ReflectionsTests : IDisposable
    {
        /// <summary>
        /// The type name is built from MainForm's namespace, so the lookup finds ReflectiveNode
        /// only if it lives in that namespace.
        /// </summary>
        private static readonly Type Reflective = typeof(MainForm).Assembly.GetType(typeof(MainForm).Namespace + ".ReflectiveNode");
        /// <summary>
        /// xUnit creates a new class instance for each test, so no form is shared between tests.
        /// </summary>
        private readonly MainForm form = new MainForm();

        public void Dispose() => form.Dispose();

        private DiagramView View => Field<DiagramView>(form, "diagramView");
        private Diagram Diagram => Field<Diagram>(form, "diagram");
        /// <summary>
        /// Single fails if no node, or more than one node, carries the text.
        /// </summary>
        private ShapeNode NodeWithText(string text) => Diagram.Nodes.Cast<ShapeNode>().Single(n => n.Text == text);

        [Fact]
        public void StartLoadsTheResourceIntoReflectiveNodes()
        {
            Assert.Equal(new[] { "Start", "Reflect", "Mirror?", "Fade", "End" }, Diagram.Nodes.Select(n => n.Text));
            Assert.All(Diagram.Nodes, n => Assert.IsType(Reflective, n));
            Assert.Equal(4, Diagram.Links.Count);
            Assert.Equal("Ellipse", NodeWithText("Reflect").Shape.Id);
        }

        [Fact]
        public void RepaintRectGrowsByTheReflection()
        {
            ShapeNode node = NodeWithText("Fade");
            // A plain ShapeNode with the same bounds gives the repaint area without a reflection,
            // as the baseline.
            RectangleF plain = new ShapeNode(Diagram) { Bounds = node.Bounds }.GetRepaintRect(false);
            RectangleF rect = node.GetRepaintRect(false);
            Assert.Equal(plain.Top, rect.Top);
            // The top stays the same and the height becomes twice the plain height plus 2, so a
            // plain height of 22 gives 46.
            Assert.Equal(plain.Height * 2 + 2, rect.Height, 3);
        }

        [Fact]
        public void NodeIsDrawnWithAFadingReflectionBelowIt()
        {
            ShapeNode node = NodeWithText("Fade");     // 55, 90, 30 x 20 mm
            using (var bitmap = new Bitmap(800, 600))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // Millimetre page units match the diagram, and the (-40, -80) translation puts
                    // document point (40, 80) at the bitmap's origin.
                    g.PageUnit = GraphicsUnit.Millimeter;
                    using (var graphics = new GdiGraphics(g))
                    {
                        graphics.Transform = new Matrix(1, 0, 0, 1, -40, -80);
                        Diagram.Draw(graphics, new RenderOptions(), Diagram.Bounds);
                    }
                }
                // Converts millimetres to pixels at 96 dpi after the offset: (60, 95) gives (20 ×
                // 96 / 25.4, 15 × 96 / 25.4), truncated to pixel (75, 56).
                Func<float, float, Color> at = (x, y) => bitmap.GetPixel((int)((x - 40) * 96 / 25.4f), (int)((y - 80) * 96 / 25.4f));
                Color body = at(60, 95), nearMirror = at(60, 113), farMirror = at(60, 130), background = at(60, 150);
                // Alpha is dropped so that only the body's RGB is compared.
                Assert.Equal(Color.FromArgb(102, 154, 204), Color.FromArgb(body.R, body.G, body.B));
                // Below the node the reflection fades from the node's blue into the background.
                Assert.True(nearMirror.R < farMirror.R - 20 && farMirror.R <= background.R, $"{nearMirror} {farMirror} {background}");
                // The node's bottom is at 110, so 142 lies beyond a reflection about the node's
                // height and must match the background sampled at 150.
                Assert.Equal(background, at(60, 142));
            }
        }

        [Fact]
        public void DragOnEmptyCanvasCreatesAReflectiveNode()
        {
            // A drag that starts on empty canvas draws a new node from (60, 150) to (90, 170).
            Drag(View, new PointF(60, 150), new PointF(90, 170));

            DiagramNode created = Diagram.Nodes.Last();
            Assert.IsType(Reflective, created);
            // The mouse points are rounded to whole pixels.
            Assert.Equal(new[] { 60f, 150, 30, 20 }, new[] { created.Bounds.X, created.Bounds.Y, created.Bounds.Width, created.Bounds.Height }.Select(v => (float)Math.Round(v)));
            // Six is the five loaded nodes plus the new one.
            Assert.Equal(6, Diagram.Nodes.Count);
        }

        [Fact]
        public void DragFromNodeToNodeDrawsALink()
        {
            ShapeNode start = NodeWithText("Start"), end = NodeWithText("End");
            // Dragging from one node's centre to another's draws a link rather than moving the
            // node.
            Drag(View, start.GetCenter(), end.GetCenter());

            DiagramLink link = Diagram.Links.Last();
            Assert.Equal(5, Diagram.Links.Count);
            Assert.Same(start, link.Origin);
            Assert.Same(end, link.Destination);
        }

        [Fact]
        public void ClickOnANodeSelectsItWithoutALink()
        {
            ShapeNode start = NodeWithText("Start");
            // Pressing and releasing at the same point acts as a click: it selects the node and
            // adds no link.
            Drag(View, start.GetCenter(), start.GetCenter());

            Assert.Equal(4, Diagram.Links.Count);
            Assert.True(start.Selected);
        }

        [Fact]
        public void DroppedShapeIsReplacedByAReflectiveNode()
        {
            // DropShape is invoked by name and returns the node the drop created; the asserts show
            // the form then swaps it for a reflective node with the same shape and bounds.
            var plain = (ShapeNode)Call(View, "DropShape", Shapes.Triangle, new PointF(120, 160));

            Assert.DoesNotContain(plain, Diagram.Nodes.Cast<DiagramNode>());
            var node = (ShapeNode)Diagram.Nodes.Last();
            Assert.IsType(Reflective, node);
            Assert.Same(Shapes.Triangle, node.Shape);
            Assert.Equal(plain.Bounds, node.Bounds);
            Assert.Equal(6, Diagram.Nodes.Count);
        }
    }
}
