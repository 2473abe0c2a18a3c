/*
 * Checks the LayeredLayout sample's start state and the graph its button builds. The first test
 * reads the diagram's node and link styles, including a four-stop gradient, and converts the
 * gradient to a GDI+ brush to see that the stops survive. The second presses the button twice to
 * show that a new graph replaces the old one. It then checks layering rules on every link and
 * layer, and that the view shows the whole fitted diagram.
 */
using System;
using System.Drawing;
using System.Linq;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.LayeredLayout;
using Xunit;
using static Tests.Support;

namespace Tests.Part010
{
    public class LayeredLayoutTests
    {
        [Fact]
        public void StartSetsFourStopGradientAndStrokesOnAnEmptyDiagram()
        {
            using (var form = new MainForm())
            {
                Diagram diagram = Field<Diagram>(form, "diagram1");
                var brush = Assert.IsType<MindFusion.Drawing.LinearGradientBrush>(diagram.ShapeNodeStyle.Brush);
                // Positions run from 0 to 1 in order, as GDI+ interpolation colours require.
                Assert.Equal(new[] { 0f, 0.37f, 0.86f, 1f }, brush.InterpolationColors.Positions);
                Assert.Equal(Color.FromArgb(207, 222, 255).ToArgb(), brush.InterpolationColors.Colors[1].ToArgb());
                // The gradient a node is filled with has all four stops.
                using (var gdi = (System.Drawing.Drawing2D.LinearGradientBrush)brush.CreateGdiBrush(new RectangleF(0, 0, 40, 40)))
                    Assert.Equal(4, gdi.InterpolationColors.Colors.Length);
                Assert.Equal(Color.FromArgb(97, 106, 127).ToArgb(), diagram.ShapeNodeStyle.Stroke.MainColor.ToArgb());
                Assert.Equal(Color.FromArgb(97, 106, 127).ToArgb(), diagram.DiagramLinkStyle.Stroke.MainColor.ToArgb());
                Assert.Empty(diagram.Nodes);
            }
        }

        [Fact]
        public void RandomGraphIsLaidOutInLayersWithLinksDownAndFitsTheView()
        {
            using (var form = new MainForm())
            {
                Diagram diagram = Field<Diagram>(form, "diagram1");
                DiagramView view = Field<DiagramView>(form, "diagramView1");
                // The first press gives a graph whose nodes are recorded so the second press can
                // be shown to replace them.
                Call(form, "button1_Click", null, EventArgs.Empty);
                DiagramNode[] first = diagram.Nodes.Cast<DiagramNode>().ToArray();
                Call(form, "button1_Click", null, EventArgs.Empty);

                // A new graph of 30 chains of 2..16 nodes replaced the first one.
                Assert.InRange(diagram.Nodes.Count, 60, 480);
                // None of the first graph's nodes may remain after the second press.
                Assert.DoesNotContain(diagram.Nodes.Cast<DiagramNode>(), n => first.Contains(n));
                foreach (DiagramLink link in diagram.Links)
                {
                    // From a higher layer to a lower one, leaving at the bottom anchor and entering at the top one.
                    RectangleF o = link.Origin.Bounds, d = link.Destination.Bounds;
                    // Each link must bridge a gap of at least 15 between the two nodes; 0.01
                    // absorbs float error.
                    Assert.True(d.Top - o.Bottom >= 15 - 0.01f);
                    Assert.Equal(1, link.OriginAnchor);
                    Assert.Equal(0, link.DestinationAnchor);
                    // The first and last control points must sit at the middle of the origin's
                    // bottom edge and of the destination's top edge, to three decimals.
                    PointF start = link.ControlPoints[0], end = link.ControlPoints[link.ControlPoints.Count - 1];
                    Assert.Equal(o.X + o.Width / 2, start.X, 3);
                    Assert.Equal(o.Bottom, start.Y, 3);
                    Assert.Equal(d.X + d.Width / 2, end.X, 3);
                    Assert.Equal(d.Top, end.Y, 3);
                }
                // Nodes that share a top coordinate are grouped as one layer.
                foreach (var layer in diagram.Nodes.Cast<DiagramNode>().GroupBy(n => n.Bounds.Top))
                {
                    float[] lefts = layer.Select(n => n.Bounds.Left).OrderBy(x => x).ToArray();
                    // Sorted left edges must be at least 40 + 10 apart, so two nodes in a layer
                    // with lefts 0 and 49 fail.
                    for (int i = 1; i < lefts.Length; i++)
                        Assert.True(lefts[i] - lefts[i - 1] >= 40 + 10 - 0.01f);
                }
                // The diagram is fitted to its items and the view shows all of it.
                RectangleF content = diagram.GetContentBounds(false, false);
                content.Inflate(5, 5);
                Assert.Equal(content, diagram.Bounds);
                // DocToClient maps the diagram bounds to client pixels, and the result must lie
                // inside the client rectangle.
                Assert.True(view.ClientRectangle.Contains(view.DocToClient(diagram.Bounds)));
            }
        }
    }
}
