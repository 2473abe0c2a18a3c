/*
 * Tests for a form that routes links around a grid of boxes. The constructor runs the form's Load
 * handler, which builds the boxes and sets a GridRouter with options shown on sliders. DrawLink
 * draws a link through the view's mouse handlers from box 0, over box 20, to box 34, so the router
 * must route around the boxes between them. Turns counts the bends in a route, letting the tests
 * compare routes made under different turn costs.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.Routing;
using Xunit;
using static Tests.Support;

namespace Tests.Part027
{
    public class RoutingTests
    {
        private readonly MainForm form = new MainForm();
        private readonly Diagram diagram;
        private readonly DiagramView view;

        /// <summary>Creates the form and runs its Load handler: the grid of boxes and the router.</summary>
        public RoutingTests()
        {
            diagram = Field<Diagram>(form, "diagram");
            view = Field<DiagramView>(form, "diagramView");
            // The tests depend on this handler having filled the diagram before any of them runs.
            Raise(form, "MainForm_Load");
        }

        /// <summary>Draws a link with the mouse from the first box to a box three rows down and four along.</summary>
        private DiagramLink DrawLink()
        {
            Mouse(view, "OnMouseDown", diagram.Nodes[0].GetCenter());
            Mouse(view, "OnMouseMove", diagram.Nodes[20].GetCenter());
            Mouse(view, "OnMouseUp", diagram.Nodes[34].GetCenter());
            return diagram.Links.Single();
        }

        private static int Turns(DiagramLink link)
        {
            var p = link.ControlPoints;
            int turns = 0;
            // A bend is counted at each inner point where the incoming segment's verticality
            // differs from the outgoing one's. For example, (0,0) → (0,5) → (3,5) goes vertical
            // then horizontal, giving one turn.
            for (int i = 1; i + 1 < p.Count; i++)
                if ((p[i].X == p[i - 1].X) != (p[i + 1].X == p[i].X))
                    turns++;
            return turns;
        }

        [Fact]
        public void LoadSetsGridRouterAndShowsOptionsOnSliders()
        {
            Assert.Equal(100, diagram.Nodes.Count);
            Assert.IsType<GridRouter>(diagram.LinkRouter);
            RoutingOptions o = diagram.RoutingOptions;
            // Each slider must show the matching routing option. NodeVicinitySize is cast to int
            // for the comparison.
            Assert.Equal(new[] { o.TurnCost, o.CrossingCost, o.LengthCost, o.NodeVicinityCost, (int)o.NodeVicinitySize },
                new[] { "turnCostTrB", "crossingCostTrB", "lengthCostTrB", "nodeVicCostTrB", "nodeVicSizeTrB" }
                    .Select(n => Field<TrackBar>(form, n).Value));
        }

        [Fact]
        public void DrawnLinkIsRoutedAroundTheBoxes()
        {
            DiagramLink link = DrawLink();

            Assert.Same(diagram.Nodes[34], link.Destination);
            Assert.True(link.ControlPoints.Count > 2);
            for (int i = 0; i + 1 < link.ControlPoints.Count; i++)
            {
                PointF a = link.ControlPoints[i], b = link.ControlPoints[i + 1];
                // Every segment must be horizontal or vertical.
                Assert.True(a.X == b.X || a.Y == b.Y);
                RectangleF segment = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
                // A segment's bounding rectangle must not touch any box other than the two ends.
                // The inclusive comparisons also count a shared edge as touching.
                foreach (DiagramNode box in diagram.Nodes.Where(n => n != link.Origin && n != link.Destination))
                    Assert.False(segment.Left <= box.Bounds.Right && segment.Right >= box.Bounds.Left &&
                        segment.Top <= box.Bounds.Bottom && segment.Bottom >= box.Bounds.Top);
            }
        }

        [Fact]
        public void HigherTurnCostGivesNoMoreTurnsAfterRerouting()
        {
            DiagramLink link = DrawLink();
            var slider = Field<TrackBar>(form, "turnCostTrB");

            // Sets the turn cost to 0 through the slider's handler, then reroutes all links to get
            // the route with cheap turns.
            slider.Value = 0;
            Raise(form, "turnCostTrB_Scroll");
            Raise(form, "rerouteAllArrowsBtn_Click");
            int cheapTurns = Turns(link);
            slider.Value = 50;
            Raise(form, "turnCostTrB_Scroll");
            Raise(form, "rerouteAllArrowsBtn_Click");

            Assert.Equal(50, diagram.RoutingOptions.TurnCost);
            Assert.Equal("Turn cost: 50", Field<Label>(form, "turnCostLb").Text);
            // With the turn cost at 50, the rerouted link may not have more bends than it had at
            // cost 0.
            Assert.True(Turns(link) <= cheapTurns);
        }
    }
}
