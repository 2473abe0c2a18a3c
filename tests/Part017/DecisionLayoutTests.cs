/*
 * Tests the DecisionLayout sample's layout button on the shipped flowchart.xml and on a random
 * diagram, judging both with AssertFlowchart's geometric rules. It also tests the library's XML
 * save and load with custom tags, a registered node class and malformed input. The sample's forms
 * are never shown; their button handlers are raised directly and the private diagram is inspected.
 * The persistence tests save to a temporary file, load it into a second diagram and delete the
 * file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms.Samples.CS.DecisionLayout;
using Xunit;
using static Tests.Support;

namespace Tests.Part017
{
    public class DecisionLayoutTests
    {
        /// <summary>The start node is on top, every link leads to a lower node and ends on its top, no nodes overlap.</summary>
        private static void AssertFlowchart(Diagram diagram)
        {
            DiagramNode start = diagram.FindNode("start");
            Assert.NotNull(start);
            // Strictly below: no other node may share the start node's top.
            Assert.All(diagram.Nodes, n => Assert.True(n == start || n.Bounds.Top > start.Bounds.Top));
            foreach (DiagramLink link in diagram.Links)
            {
                Assert.True(link.Destination.Bounds.Top >= link.Origin.Bounds.Bottom);
                PointF end = link.ControlPoints[link.ControlPoints.Count - 1];
                // Equal to three decimal places, which absorbs float rounding in the layout.
                Assert.Equal(link.Destination.Bounds.Top, end.Y, 3);
                // The segments run down or sideways, never up.
                for (int i = 0; i + 1 < link.ControlPoints.Count; i++)
                    Assert.True(link.ControlPoints[i + 1].Y >= link.ControlPoints[i].Y - 0.001f);
            }
            // Every pair of nodes is compared. RectangleF.IntersectsWith counts only overlapping
            // areas, so nodes that merely touch at an edge pass.
            foreach (DiagramNode a in diagram.Nodes)
                Assert.DoesNotContain(diagram.Nodes, b => b != a && b.Bounds.IntersectsWith(a.Bounds));
        }

        [Fact]
        public void LayoutArrangesTheShippedSampleTopDownWithSidewaysBranches()
        {
            var form = new MainForm();
            Diagram diagram = Field<Diagram>(form, "diagram1");
            // Load Sample reads this file beside the program; the runner's own folder is elsewhere.
            diagram.LoadFromXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "flowchart.xml"));
            Assert.InRange(diagram.Nodes.Count(n => n.Tag is bool), 3, 6);
            Assert.True(diagram.Nodes.Count >= 12);

            Raise(form, "layoutButton_Click");

            AssertFlowchart(diagram);
            // The cast throws if any node before the match is not a ShapeNode.
            DiagramNode decision = diagram.Nodes.First(n => ((ShapeNode)n).Text == "In stock?");
            DiagramLink yes = decision.OutgoingLinks.First(l => l.Text == "YES"), no = decision.OutgoingLinks.First(l => l.Text == "NO");
            // YES continues straight down, since its target shares the decision's centre X. NO
            // leaves from the decision's right edge toward a node lying wholly to the right.
            Assert.Equal(decision.GetCenter().X, yes.Destination.GetCenter().X, 3);
            Assert.True(no.Destination.Bounds.Left > decision.Bounds.Right);
            Assert.Equal(decision.Bounds.Right, no.ControlPoints[0].X, 3);
        }

        [Fact]
        public void OneLayoutOfTheSampleGivesTheLinksTheirRightAngledBends()
        {
            var form = new MainForm();
            Diagram diagram = Field<Diagram>(form, "diagram1");
            diagram.LoadFromXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "flowchart.xml"));

            Raise(form, "layoutButton_Click");

            // The NO branches go right, then down: no diagonal anywhere.
            DiagramLink no = diagram.Links.First(l => l.Text == "NO");
            // More than two points, so the NO link bends instead of running straight.
            Assert.True(no.ControlPoints.Count > 2);
            foreach (DiagramLink link in diagram.Links)
                for (int i = 0; i + 1 < link.ControlPoints.Count; i++)
                    Assert.True(Math.Abs(link.ControlPoints[i].X - link.ControlPoints[i + 1].X) < 0.001f ||
                        Math.Abs(link.ControlPoints[i].Y - link.ControlPoints[i + 1].Y) < 0.001f);
        }

        [Fact]
        public void LayoutRandomDiagramBuildsAndArrangesAFlowchart()
        {
            var form = new MainForm();
            Diagram diagram = Field<Diagram>(form, "diagram1");

            Raise(form, "createRandomButton_Click");

            Assert.True(diagram.Nodes.Count >= 12);
            AssertFlowchart(diagram);
            DiagramNode end = diagram.Nodes.First(n => ((ShapeNode)n).Text == "END");
            // END sits below every other node.
            Assert.All(diagram.Nodes, n => Assert.True(n == end || n.Bounds.Bottom <= end.Bounds.Top));
        }

        [Serializable]
        public class Order
        {
            public string Customer;
            public int[] Items;
            /// <summary>
            /// Compares by value, so the deserialized tag, a new instance, can equal the original
            /// in Assert.Equal.
            /// </summary>
            public override bool Equals(object obj) => obj is Order o && o.Customer == Customer && o.Items.SequenceEqual(Items);
            public override int GetHashCode() => Customer.GetHashCode();
        }

        /// <summary>A registered custom node with a field of its own.</summary>
        public class PriorityNode : ShapeNode
        {
            public PriorityNode(Diagram diagram) : base(diagram) { }
            public int Priority;
            protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
            {
                base.SaveToXml(xmlElement, context);
                // LoadFromXml must use the same attribute name, Priority, to read the value back.
                context.WriteInt(Priority, "Priority", xmlElement);
            }
            protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
            {
                base.LoadFromXml(xmlElement, context);
                Priority = context.ReadInt("Priority", xmlElement);
            }
        }

        [Fact]
        public void SavedDiagramWithCustomTagsAndClassesLoadsBackEqual()
        {
            // Registers the class under an id, so loading recreates a PriorityNode rather than a
            // plain node, as the IsType check below requires.
            Diagram.RegisterItemClass(typeof(PriorityNode), "test:priority", 1);
            var diagram = new Diagram();
            ShapeNode a = diagram.Factory.CreateShapeNode(10, 20, 30, 10);
            a.Tag = "start";
            var b = new PriorityNode(diagram) { Priority = 7, Tag = 42, Text = "Check", Shape = Shapes.Decision,
                AnchorPattern = AnchorPattern.Decision2In2Out, Bounds = new RectangleF(50, 40, 30, 12) };
            diagram.Nodes.Add(b);
            ShapeNode c = diagram.Factory.CreateShapeNode(90, 60, 30, 10);
            c.Tag = new Order { Customer = "Ann", Items = new[] { 3, 5 } };
            c.Brush = new MindFusion.Drawing.LinearGradientBrush(Color.White, Color.Red, 90);
            DiagramLink link = diagram.Factory.CreateDiagramLink(b, c);
            link.Text = "NO";
            link.OriginAnchor = 2;
            link.Tag = true;
            string file = TempPath("part017") + ".xml";
            diagram.SaveToFile(file, true);

            var loaded = new Diagram();
            loaded.LoadFromXml(file);
            File.Delete(file);

            // Comparing both diagrams saved as XML strings checks every stored property at once,
            // not only the ones asserted after it.
            Assert.Equal(diagram.SaveToString(SaveToStringFormat.Xml, true), loaded.SaveToString(SaveToStringFormat.Xml, true));
            // A string, a boxed int and an Order; the Order compares equal through its value-based
            // Equals.
            Assert.Equal(new object[] { "start", 42, c.Tag }, loaded.Nodes.Select(n => n.Tag));
            var b2 = Assert.IsType<PriorityNode>(loaded.Nodes[1]);
            Assert.Equal(7, b2.Priority);
            // Same, not Equal: loading resolves the shape and the anchor pattern to the library's
            // shared instances.
            Assert.Same(Shapes.Decision, b2.Shape);
            Assert.Same(AnchorPattern.Decision2In2Out, b2.AnchorPattern);
            DiagramLink link2 = loaded.Links.Single();
            Assert.Same(b2, link2.Origin);
            Assert.Same(loaded.Nodes[2], link2.Destination);
            Assert.Equal(link.ControlPoints, link2.ControlPoints);
            Assert.Equal(true, link2.Tag);
        }

        [Fact]
        public void MalformedFileThrowsFileLoadExceptionAndKeepsTheDiagram()
        {
            var diagram = new Diagram();
            diagram.Factory.CreateShapeNode(0, 0, 30, 10);
            string file = TempPath("part017") + ".xml";
            try
            {
                File.WriteAllText(file, "<Diagram><Nodes><Node Class=");
                // Truncated XML must surface as a FileLoadException carrying the file's path.
                var e = Assert.Throws<FileLoadException>(() => diagram.LoadFromXml(file));
                Assert.Equal(file, e.FileName);
                // Well-formed XML naming an unregistered class fails the same way, this time
                // through LoadFromFile.
                File.WriteAllText(file, "<Diagram><Nodes><Node Class='NoSuchNode'/></Nodes></Diagram>");
                Assert.Throws<FileLoadException>(() => diagram.LoadFromFile(file));
                // Both failed loads left the diagram's one node in place.
                Assert.Single(diagram.Nodes);
            }
            finally
            {
                // Runs even when an assertion fails, so the temporary file does not outlive the
                // test.
                File.Delete(file);
            }
        }
    }
}
