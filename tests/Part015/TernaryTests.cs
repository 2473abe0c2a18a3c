/*
 * Checks what the Ternary sample does with a link drawn from its hint node, by where the link is
 * dropped. Dropped on the existing link, it becomes a decision-shaped hub joined to all three
 * nodes. Dropped on empty space, it is removed. Dropped on a node, it is kept. The cursor shown
 * while drawing is also checked. xUnit builds a new instance for each test, so every test gets a
 * fresh form whose Load handler the constructor raises.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.Ternary;
using Xunit;
using static Tests.Support;

namespace Tests.Part015
{
    public class TernaryTests
    {
        private readonly MainForm form = new MainForm();
        private readonly Diagram diagram;
        private readonly DiagramView view;

        /// <summary>Creates the form and runs its Load handler: two linked ellipses and the hint node.</summary>
        public TernaryTests()
        {
            diagram = Field<Diagram>(form, "diagram");
            view = Field<DiagramView>(form, "diagramView");
            Raise(form, "MainForm_Load");
        }

        /// <summary>
        /// Index 2 relies on Load adding the two ellipses first; nodes created later, such as the
        /// hub, come after it.
        /// </summary>
        private DiagramNode Hint => diagram.Nodes[2];

        /// <summary>
        /// Midpoint of the first and last control points: for example, (40, 60) and (160, 60) give
        /// (100, 60). The point lies on the link while the link is straight.
        /// </summary>
        private PointF LinkMiddle()
        {
            DiagramLink link = diagram.Links[0];
            PointF a = link.ControlPoints[0], b = link.ControlPoints[link.ControlPoints.Count - 1];
            return new PointF((a.X + b.X) / 2, (a.Y + b.Y) / 2);
        }

        [Fact]
        public void LinkDroppedOnLinkBecomesHubWithThreeLinks()
        {
            DiagramNode left = diagram.Nodes[0], right = diagram.Nodes[1];
            PointF middle = LinkMiddle();

            Drag(view, Hint.GetCenter(), middle);

            ShapeNode hub = diagram.Nodes.OfType<ShapeNode>().Single(n => n.Shape == Shapes.Decision);
            // Centred on the release point, which the view takes to the nearest pixel.
            Assert.Equal(new SizeF(5, 5), hub.Bounds.Size);
            // The X and Y offsets added together must be at most half a unit.
            Assert.InRange(Math.Abs(middle.X - hub.GetCenter().X) + Math.Abs(middle.Y - hub.GetCenter().Y), 0, 0.5f);
            Assert.Equal(3, diagram.Links.Count);
            Assert.All(diagram.Links, l => Assert.Same(hub, l.Origin));
            // The old link's two ends come first, then the hint that the drawn link started from.
            Assert.Equal(new[] { left, right, Hint }, diagram.Links.Select(l => l.Destination));
            Assert.Equal(new DiagramItem[] { hub }, diagram.Selection.Items);
        }

        [Fact]
        public void LinkDroppedOnEmptySpaceIsRemoved()
        {
            bool dummy = false;
            diagram.LinkCreated += (s, e) => dummy = e.Link.Destination is DummyNode;

            Drag(view, Hint.GetCenter(), new PointF(150, 100));

            Assert.True(dummy);
            // Three nodes and one link remain: the drawn link to the dummy end is gone.
            Assert.Equal(4, diagram.Nodes.Count + diagram.Links.Count);
        }

        [Fact]
        public void LinkDroppedOnNodeStaysAsDrawn()
        {
            Drag(view, Hint.GetCenter(), diagram.Nodes[1].GetCenter());

            Assert.Equal(2, diagram.Links.Count);
            Assert.Same(Hint, diagram.Links[1].Origin);
            Assert.Same(diagram.Nodes[1], diagram.Links[1].Destination);
        }

        [Fact]
        public void CursorShowsHandOnlyOverALinkWhileDrawing()
        {
            Mouse(view, "OnMouseDown", Hint.GetCenter());
            Mouse(view, "OnMouseMove", LinkMiddle());
            Assert.Same(Cursors.Hand, view.Cursor);
            Mouse(view, "OnMouseMove", new PointF(150, 100));
            Assert.Same(Cursors.No, view.Cursor);
            Mouse(view, "OnMouseUp", new PointF(150, 100));
            // After the release the cursor is the view's own again, no longer the link cursor.
            Assert.NotSame(Cursors.No, view.Cursor);
        }
    }
}
