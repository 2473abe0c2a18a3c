using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.Routing;
using Xunit;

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
            diagram = (Diagram)Field("diagram");
            view = (DiagramView)Field("diagramView");
            Call("MainForm_Load");
        }

        private object Field(string name) =>
            typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        private void Call(string handler) =>
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { form, EventArgs.Empty });

        private void Mouse(string name, PointF p)
        {
            Point c = view.DocToClient(p);
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, c.X, c.Y, 0) });
        }

        /// <summary>Draws a link with the mouse from the first box to a box three rows down and four along.</summary>
        private DiagramLink DrawLink()
        {
            Mouse("OnMouseDown", diagram.Nodes[0].GetCenter());
            Mouse("OnMouseMove", diagram.Nodes[20].GetCenter());
            Mouse("OnMouseUp", diagram.Nodes[34].GetCenter());
            return diagram.Links.Single();
        }

        private static int Turns(DiagramLink link)
        {
            var p = link.ControlPoints;
            int turns = 0;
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
            Assert.Equal(new[] { o.TurnCost, o.CrossingCost, o.LengthCost, o.NodeVicinityCost, (int)o.NodeVicinitySize },
                new[] { "turnCostTrB", "crossingCostTrB", "lengthCostTrB", "nodeVicCostTrB", "nodeVicSizeTrB" }
                    .Select(n => ((TrackBar)Field(n)).Value));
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
                Assert.True(a.X == b.X || a.Y == b.Y);
                RectangleF segment = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
                foreach (DiagramNode box in diagram.Nodes.Where(n => n != link.Origin && n != link.Destination))
                    Assert.False(segment.Left <= box.Bounds.Right && segment.Right >= box.Bounds.Left &&
                        segment.Top <= box.Bounds.Bottom && segment.Bottom >= box.Bounds.Top);
            }
        }

        [Fact]
        public void HigherTurnCostGivesNoMoreTurnsAfterRerouting()
        {
            DiagramLink link = DrawLink();
            var slider = (TrackBar)Field("turnCostTrB");

            slider.Value = 0;
            Call("turnCostTrB_Scroll");
            Call("rerouteAllArrowsBtn_Click");
            int cheapTurns = Turns(link);
            slider.Value = 50;
            Call("turnCostTrB_Scroll");
            Call("rerouteAllArrowsBtn_Click");

            Assert.Equal(50, diagram.RoutingOptions.TurnCost);
            Assert.Equal("Turn cost: 50", ((Label)Field("turnCostLb")).Text);
            Assert.True(Turns(link) <= cheapTurns);
        }
    }
}
