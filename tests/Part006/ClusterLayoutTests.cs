/*
 * Drives the cluster layout sample's MainForm without showing it. The first test checks the
 * defaults the form sets on its diagram and view. The second presses the generate button and
 * checks the result's geometry. Clusters are not read from the form but rebuilt from the node
 * order and the links. Each cluster's centre and radius are then computed to show that clusters
 * form separate circles and that the diagram bounds fit the content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.ClusterLayout;
using Xunit;
using static Tests.Support;

namespace Tests.Part006
{
    public class ClusterLayoutTests
    {
        [Fact]
        public void StartSetsEllipsesPointerArrowsNoShadowsAndWheelScrollOrZoom()
        {
            using (var form = new MainForm())
            {
                // The diagram and view are read from the form's fields by name through the Field
                // helper.
                Diagram diagram = Field<Diagram>(form, "diagram1");
                Assert.Same(Shapes.Ellipse, diagram.DefaultShape);
                Assert.Same(ArrowHeads.PointerArrow, diagram.LinkHeadShape);
                Assert.Equal(ShadowsStyle.None, diagram.ShadowsStyle);
                Assert.Equal(Color.FromArgb(156, 170, 198).ToArgb(), diagram.ShapeNodeStyle.Brush.MainColor.ToArgb());
                Assert.Equal(MouseWheelAction.ScrollOrZoomWithoutKey, Field<DiagramView>(form, "diagramView1").MouseWheelAction);
                Assert.Empty(diagram.Nodes);
            }
        }

        [Fact]
        public void RandomGraphPutsEachClusterOnItsOwnCircleApartFromTheOthers()
        {
            using (var form = new MainForm())
            {
                Diagram diagram = Field<Diagram>(form, "diagram1");
                // The click handler is invoked directly with a null sender and empty arguments.
                Call(form, "button1_Click", null, EventArgs.Empty);

                // The clusters as RandomGraph made them: runs of nodes, each linked to all before it in the run.
                var clusters = new List<List<DiagramNode>>();
                foreach (DiagramNode node in diagram.Nodes)
                {
                    List<DiagramNode> last = clusters.LastOrDefault();
                    // A node joins the current run only if it has an incoming link from every node
                    // already in the run; the first node that fails this starts a new cluster. For
                    // a run [n1, n2], n3 joins only when both n1 and n2 link into it.
                    if (last != null && last.All(n => node.IncomingLinks.Cast<DiagramLink>().Any(l => l.Origin == n)))
                        last.Add(node);
                    else
                        clusters.Add(new List<DiagramNode> { node });
                }
                Assert.InRange(clusters.Count, 4, 7);
                // InRange is inclusive at both ends, so 4 or 7 clusters and runs of 10 or 17 nodes
                // all pass.
                Assert.All(clusters, c => Assert.InRange(c.Count, 10, 17));

                // Every node of a cluster is as far from the cluster's centre as the others; clusters keep apart.
                var circles = clusters.Select(c =>
                {
                    // The mean of the node centres is taken as the circle's centre, and every
                    // node's distance from it must then agree within 0.01.
                    PointF centre = new PointF(c.Average(n => n.GetCenter().X), c.Average(n => n.GetCenter().Y));
                    float[] radii = c.Select(n => Distance(n.GetCenter(), centre)).ToArray();
                    Assert.True(radii.Max() - radii.Min() < 0.01f);
                    return new { centre, radius = radii[0] };
                }).ToList();
                for (int i = 0; i < circles.Count; i++)
                    for (int j = i + 1; j < circles.Count; j++)
                        Assert.True(Distance(circles[i].centre, circles[j].centre) > circles[i].radius + circles[j].radius + 10);
                RectangleF content = diagram.GetContentBounds(false, false);
                content.Inflate(5, 5);
                // The bounds must equal the content bounds grown by 5 on every side.
                Assert.Equal(content, diagram.Bounds);
            }
        }

        /// <summary>
        /// Plain Euclidean distance: (0, 0) to (3, 4) gives 5.
        /// </summary>
        private static float Distance(PointF a, PointF b) =>
            (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
    }
}
