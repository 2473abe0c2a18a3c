/*
 * Drives the sequence-diagram sample's MainForm without real input. It reaches the form's view,
 * diagram and toolbox through the Support helpers and calls the view's non-public handlers
 * (DropShape, OnKeyDown, OnMouseDoubleClick, OnEditKeyDown) directly. xUnit makes a new form for
 * each test and disposes it afterwards, so each test starts from the two objects the form places
 * at start. Drop commits the text edit that a drop opens, so later steps start with the view out
 * of edit mode.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.SequenceDiagram;
using MindFusion.Drawing;
using Xunit;
using static Tests.Support;

namespace Tests.Part002
{
    /// <summary>Part 002's jobs, done through its MainForm as the view does them: drops, mouse drags, double-clicks.</summary>
    public class SequenceDiagramTests : IDisposable
    {
        private readonly MainForm form = new MainForm();

        public void Dispose() => form.Dispose();

        /// <summary>
        /// These are properties, not stored fields, so every read looks the form's field up again
        /// through Field.
        /// </summary>
        private DiagramView View => Field<DiagramView>(form, "diagramView1");
        private Diagram Diagram => Field<Diagram>(form, "diagram1");
        /// <summary>
        /// Single throws if no toolbox shape has that display name, or if more than one does.
        /// </summary>
        private Shape ToolboxShape(string name) => Field<ShapeListBox>(form, "shapeListBox1").Shapes.Single(s => s.DisplayName == name);

        /// <summary>Drops the toolbox shape at the diagram point, as the view does on a drag from the ShapeListBox.</summary>
        private ShapeNode Drop(string name, float x, float y)
        {
            // The point is in diagram units, not client pixels, so no DocToClient conversion is
            // needed.
            var node = (ShapeNode)Call(View, "DropShape", ToolboxShape(name), new PointF(x, y));
            // Passing true keeps the text in the editor that the drop opened rather than throwing
            // it away.
            View.EndEdit(true);
            return node;
        }

        /// <summary>Presses the left button at one diagram point, moves to the other through the middle and lets go.</summary>
        private void DragMouse(PointF from, PointF to) => Drag(View, from, new PointF((from.X + to.X) / 2, (from.Y + to.Y) / 2), to);

        private static PointF Center(DiagramNode node) => node.GetCenter();

        [Fact]
        public void StartFillsToolboxAndPlacesTwoObjects()
        {
            Assert.Equal(new[] { "Object", "Message" }, Field<ShapeListBox>(form, "shapeListBox1").Shapes.Select(s => s.DisplayName));
            Assert.Equal(new[] { "SequenceObject", "SequenceMessage" }, Field<ShapeListBox>(form, "shapeListBox1").Shapes.Select(s => s.Id));
            // Objects are 24 wide and spaced 44 apart, so their slots start at X 10 and 54, and
            // their lifelines run at 22 and 66.
            Assert.Equal(new[] { new RectangleF(10, 10, 24, 24), new RectangleF(54, 10, 24, 24) }, Diagram.Nodes.Select(n => n.Bounds));
            Assert.All(Diagram.Nodes.Cast<ShapeNode>(), n => Assert.Equal("SequenceObject", n.Shape.Id));
            Assert.IsType<GlassEffect>(Diagram.NodeEffects.Single());
        }

        [Fact]
        public void DroppedObjectTakesTheNextSlotAndOpensTextEditing()
        {
            var node = (ShapeNode)Call(View, "DropShape", ToolboxShape("Object"), new PointF(150, 80));

            // The drop point is ignored for objects. The node takes the next free slot at X 98 (54
            // + 44), level with the others at Y 10.
            Assert.Equal(new RectangleF(98, 10, 24, 24), node.Bounds);
            Assert.False(node.AllowIncomingLinks || node.AllowOutgoingLinks);
            Assert.Equal(AdjustmentHandles.None, node.EnabledHandles);
            Assert.True(View.IsEditing);
        }

        [Fact]
        public void DeletedObjectLeavesNoLifelineAndFreesItsSlot()
        {
            // This is the object in the second slot, at X 54.
            DiagramNode second = Diagram.Nodes[1];
            Diagram.Selection.Change(second);

            // The key goes through the view's handler, so it deletes the selection just as a
            // Delete keypress would.
            Call(View, "OnKeyDown", new KeyEventArgs(Keys.Delete));

            // NodeColection is the form's own list of objects, read under the name it has.
            Assert.DoesNotContain(second, Field<System.Collections.Generic.List<DiagramNode>>(form, "NodeColection"));
            // The next object dropped takes the freed second slot.
            Assert.Equal(new RectangleF(54, 10, 24, 24), Drop("Object", 150, 80).Bounds);
        }

        [Fact]
        public void MessageSnapsOntoANearLifelineAndStaysWhereDroppedElsewhere()
        {
            // X 70 is close to the lifeline at 66, so this message snaps. X 180 is far from both
            // lifelines at 22 and 66, so the second message stays centred where it was dropped.
            ShapeNode snapped = Drop("Message", 70, 100);
            ShapeNode free = Drop("Message", 180, 150);

            // The second object's lifeline runs at X 66; the message is centred on it.
            Assert.Equal(new RectangleF(60, snapped.Bounds.Y, 12, 24), snapped.Bounds);
            // A snapped message may only move up or down, and only its top and bottom edges can be
            // resized.
            Assert.Equal(DirectionConstraint.Vertical, snapped.Constraints.MoveDirection);
            Assert.Equal(AdjustmentHandles.Move | AdjustmentHandles.ResizeTopCenter | AdjustmentHandles.ResizeBottomCenter, snapped.EnabledHandles);
            // The last argument compares to three decimal places.
            Assert.Equal(180, free.Bounds.X + free.Bounds.Width / 2, 3);
            Assert.Equal(DirectionConstraint.None, free.Constraints.MoveDirection);
        }

        [Fact]
        public void LinkDrawnBetweenOverlappingMessagesIsHorizontal()
        {
            // Each message snaps to a lifeline and its top lies 10 above the drop Y. Left spans Y
            // 90 to 114, right spans 100 to 124.
            ShapeNode left = Drop("Message", 22, 100), right = Drop("Message", 66, 110);

            DragMouse(Center(left), Center(right));

            // The spans 90-114 and 100-124 overlap in 100-114: the arrow runs across at its middle.
            DiagramLink link = Diagram.Links.Single();
            // 107 is the middle of the overlap, (100 + 114) / 2.
            Assert.Equal(new[] { new PointF(left.Bounds.Right, 107), new PointF(right.Bounds.Left, 107) }, link.ControlPoints);
        }

        [Fact]
        public void ObjectsRefuseLinksAndMessagesAreJoinedOnce()
        {
            ShapeNode left = Drop("Message", 22, 100), right = Drop("Message", 66, 110);

            // The first two drags start or end on an object, which takes no links, so neither adds
            // one.
            DragMouse(Center(Diagram.Nodes[0]), Center(right));
            DragMouse(Center(left), Center(Diagram.Nodes[1]));
            DragMouse(Center(left), Center(right));
            // With the selection cleared, the last drag repeats the third drag from an unselected
            // message; it still adds no second link.
            Diagram.Selection.Clear();
            DragMouse(Center(left), Center(right));

            Assert.Single(Diagram.Links);
        }

        [Fact]
        public void MovedMessageGoesOnlyDownAndItsArrowIsRoutedAgain()
        {
            ShapeNode left = Drop("Message", 22, 100), right = Drop("Message", 66, 110);
            DragMouse(Center(left), Center(right));
            // The message is selected first so the following drag moves it rather than drawing a
            // link.
            Diagram.Selection.Change(right);

            // The drag asks for +20 in X and +60 in Y. The vertical-only constraint keeps X at 60,
            // and Y goes from 100 to 160.
            DragMouse(Center(right), new PointF(Center(right).X + 20, Center(right).Y + 60));

            Assert.Equal(60, right.Bounds.X);
            Assert.Equal(160, right.Bounds.Y, 0);
            // The spans no longer overlap: the arrow leaves the left message sideways and steps down to the right one.
            PointF[] points = Diagram.Links.Single().ControlPoints.ToArray();
            Assert.True(points.Length > 2);
            // 102 is 12 below the left message's top at 90; the right end uses the same 12 offset
            // below its top.
            Assert.Equal(new PointF(left.Bounds.Right, 102), points[0]);
            Assert.Equal(new PointF(right.Bounds.Left, right.Bounds.Y + 12), points[points.Length - 1]);
            Assert.Equal(points[0].Y, points[1].Y);
        }

        [Fact]
        public void RepaintDrawsTheLifelinesUnderTheObjects()
        {
            using (var bitmap = new Bitmap(400, 600))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // With millimetre page units, one diagram unit is drawn as one millimetre.
                var graphics = new GdiGraphics(g) { PageUnit = GraphicsUnit.Millimeter };
                Diagram.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                Diagram.Draw(graphics, new RenderOptions(), Diagram.Bounds);

                // 22 mm is the first lifeline's X; 44 mm lies between the lifelines.
                int lifeline = (int)(22 * g.DpiX / 25.4f), between = (int)(44 * g.DpiX / 25.4f);
                // Counts the pixels darker than half brightness in rows 200 to 499 of one bitmap
                // column, below where the objects are drawn.
                Func<int, int> dark = x => Enumerable.Range(200, 300).Count(y => bitmap.GetPixel(x, y).GetBrightness() < 0.5f);
                Assert.True(dark(lifeline) > 50);
                Assert.Equal(0, dark(between));
            }
        }

        [Fact]
        public void DoubleClickTypeAndEnterChangeTheText()
        {
            ShapeNode obj = (ShapeNode)Diagram.Nodes[0];

            // The helper sends a two-click event at the object's centre, which opens the in-place
            // TextBox checked on the next line.
            Mouse(View, "OnMouseDoubleClick", Center(obj), clicks: 2);
            TextBox box = View.Controls.OfType<TextBox>().Single();
            box.Text = "Client";
            // Enter goes through the view's edit-key handler, which commits the typed text and
            // ends editing.
            Call(View, "OnEditKeyDown", box, new KeyEventArgs(Keys.Enter));

            Assert.Equal("Client", obj.Text);
            Assert.False(View.IsEditing);
        }
    }
}
