/*
 * Tests the floor-plan designer through its main form. A form is shown for each test and disposed
 * afterwards, because xUnit builds a new class instance for every test. Helpers press tool strip
 * buttons by their text and send mouse events to the view. Drag also passes the midpoint, so the
 * view sees movement between press and release. The checks cover the geometry made by walls,
 * doors, furniture and handles, the zoom steps, the units conversion in the settings dialog, and
 * saving and reopening XML plans, including one with a field removed and one that is damaged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using FloorplanDesigner;
using MindFusion.Diagramming.WinForms;
using Xunit;
using static Tests.Support;

namespace Tests.Part022
{
    /// <summary>Part 022's jobs through its FormMain, with the mouse handed to the view as Windows Forms does.</summary>
    public class FloorplanDesignerTests : IDisposable
    {
        /// <summary>
        /// One form per instance, so no plan, tool or zoom state carries over from one test to the
        /// next.
        /// </summary>
        private readonly FormMain form = new FormMain();

        public FloorplanDesignerTests()
        {
            form.Show();
        }

        /// <summary>
        /// Called by xUnit after each test; disposing the form also disposes the view it contains.
        /// </summary>
        public void Dispose() => form.Dispose();

        private DiagramView View => Field<DiagramView>(form, "_diagramView");
        /// <summary>
        /// Read fresh on every use, because SetDiagram and OpenFile put a new plan object into the
        /// view.
        /// </summary>
        private FloorplanDiagram Diagram => (FloorplanDiagram)View.Diagram;
        private List<T> Nodes<T>() => Diagram.Nodes.OfType<T>().ToList();

        /// <summary>
        /// Single throws when no item, or more than one item, has the text, so a renamed button
        /// makes the test fail at once.
        /// </summary>
        private void Button(string text) =>
            Field<ToolStrip>(form, "_toolStrip").Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();

        private void Mouse(string method, float x, float y, MouseButtons button = MouseButtons.Left) =>
            Support.Mouse(View, method, new PointF(x, y), button);

        /// <summary>
        /// The midpoint is the average of the ends: a drag from 100,100 to 300,112 passes through
        /// 200,106.
        /// </summary>
        private void Drag(float x1, float y1, float x2, float y2) =>
            Support.Drag(View, new PointF(x1, y1), new PointF((x1 + x2) / 2, (y1 + y2) / 2), new PointF(x2, y2));

        private void Click(float x, float y) => Support.Click(View, new PointF(x, y));

        [Fact]
        public void FeetToMetersConvertsTheScalingAndOkWritesTheNewPlanSettings()
        {
            // The plan starts in feet at 32 per unit; switching the dialog to metres must show 100
            // in the scaling box before OK is pressed.
            var diagram = new FloorplanDiagram(form) { RealWorldUnits = ERealWorldUnits.eFeet, ScalingFactor = 32 };
            using (var settings = new FormSettings(diagram, true)) {
                Field<RadioButton>(settings, "rbMeters").Checked = true;
                Assert.Equal("100", Field<TextBox>(settings, "tbScalingFactor").Text);
                Field<TextBox>(settings, "tbSizeX").Text = "12";
                Field<TextBox>(settings, "tbSizeY").Text = "9";
                // The OK handler is called directly. It writes the units, the scaling and the
                // typed sizes back to the plan.
                Call(settings, "Ok_Click", null, EventArgs.Empty);
            }
            Assert.Equal(ERealWorldUnits.eMeters, diagram.RealWorldUnits);
            Assert.Equal(100, diagram.ScalingFactor);

            // The main window takes the new plan at its real-world size in pixels.
            Call(form, "SetDiagram", diagram);
            Assert.Same(diagram, View.Diagram);
            // 12 by 9 metres at 100 per metre gives bounds of 1200 by 900.
            Assert.Equal(new RectangleF(0, 0, 1200, 900), diagram.Bounds);
        }

        [Fact]
        public void ADraggedWallSnapsOntoThePressPointAlongItsLongerSide()
        {
            Button("External wall");
            // The first drag covers 200 across and 12 down, so the wall is horizontal. It is 10
            // thick and centred on the press y of 100, spanning 95 to 105, and it reaches 5 past
            // each end: 95 to 305.
            Drag(100, 100, 300, 112);
            // The second drag covers 8 across and 150 down, so the wall is vertical and centred on
            // the press x of 400: 395 to 405, and 95 to 255 lengthwise.
            Drag(400, 100, 392, 250);

            NodeWallExternal[] walls = Nodes<NodeWallExternal>().ToArray();
            Assert.False(walls[0].IsVertical);
            Assert.Equal(RectangleF.FromLTRB(95, 95, 305, 105), walls[0].Bounds);
            Assert.True(walls[1].IsVertical);
            Assert.Equal(RectangleF.FromLTRB(395, 95, 405, 255), walls[1].Bounds);
        }

        [Fact]
        public void ClickedFurnitureIsCentredAndATextBoxTakesInPlaceText()
        {
            Button("Desk");
            Click(400, 300);
            // The 40 by 55 desk is centred on the click: 400 minus 20 gives 380, and 300 minus
            // 27.5 gives 272.5.
            Assert.Equal(new RectangleF(380, 272.5f, 40, 55), Nodes<NodeDesk>().Single().Bounds);

            Button("Text");
            Click(200, 400);
            NodeTextBox text = Nodes<NodeTextBox>().Single();
            // A double-click opens an in-place TextBox inside the view, and setting its Text does
            // what typing would do.
            Mouse("OnMouseDoubleClick", 200, 400);
            View.Controls.OfType<TextBox>().Single().Text = "Kitchen";

            // The click that ends the editing drops no second text box.
            Click(600, 500);
            Assert.Equal("Kitchen", text.GetTextToEdit());
            Assert.Single(Nodes<NodeTextBox>());
        }

        [Fact]
        public void ADoorSplitsTheWallLeavingTheGapAndFarFromWallsIsRefused()
        {
            // A horizontal internal wall 300 long. Its bounds below show it is 7 thick and reaches
            // 3.5 past each end, so it spans 96.5 to 403.5.
            Diagram.Nodes.Add(new NodeWallInternal(new PointF(100, 100), 300, false));
            Button("Door");
            // The door cut leaves a 43-wide gap centred on the click: 250 minus 21.5 gives 228.5,
            // and 250 plus 21.5 gives 271.5.
            Click(250, 100);

            RectangleF[] pieces = Nodes<NodeWallInternal>().Select(w => w.Bounds).OrderBy(b => b.X).ToArray();
            Assert.Equal(2, pieces.Length);
            Assert.Equal(RectangleF.FromLTRB(96.5f, 96.5f, 228.5f, 103.5f), pieces[0]);
            Assert.Equal(RectangleF.FromLTRB(271.5f, 96.5f, 403.5f, 103.5f), pieces[1]);

            // A click far from any wall shows exactly one message and leaves both wall pieces in
            // place.
            Assert.Single(Dialogs(() => Click(600, 500)));
            Assert.Equal(2, Nodes<NodeWallInternal>().Count);
        }

        [Fact]
        public void ADoorInLineWithAWallButPastItsEndIsRefusedAndTheWallKeepsItsLength()
        {
            Diagram.Nodes.Add(new NodeWallInternal(new PointF(100, 100), 300, false));
            Button("Door");

            // 600,100 is on the wall's line but past its end at 403.5, so it is refused with one
            // message.
            Assert.Single(Dialogs(() => Click(600, 100)));
            Assert.Equal(RectangleF.FromLTRB(96.5f, 96.5f, 403.5f, 103.5f), Nodes<NodeWallInternal>().Single().Bounds);
        }

        [Fact]
        public void HandlesLengthenAWallAlongItsAxisAndResizeFurnitureWithTheirCursors()
        {
            var wall = new NodeWallExternal(new PointF(100, 100), 200, false);
            var desk = new NodeDesk(new PointF(300, 300));
            Diagram.Nodes.Add(wall);
            Diagram.Nodes.Add(desk);

            // The click selects the wall. A button-less move over its right end, at 305, then
            // shows the west–east resize cursor.
            Click(200, 100);
            Mouse("OnMouseMove", 305, 100, MouseButtons.None);
            Assert.Equal(Cursors.SizeWE, View.Cursor);
            // The drag moves 100 right and 30 down, but only the length along the axis changes:
            // the right edge goes to 405 and the y extent stays 95 to 105.
            Drag(305, 100, 405, 130);
            Assert.Equal(RectangleF.FromLTRB(95, 95, 405, 105), wall.Bounds);

            // The desk at 300,300 covers 280 to 320 and 272.5 to 327.5. Its bottom-right corner
            // takes the diagonal cursor, and dragging it by 20,20 gives 60 by 75.
            Click(300, 300);
            Mouse("OnMouseMove", 320, 327.5f, MouseButtons.None);
            Assert.Equal(Cursors.SizeNWSE, View.Cursor);
            Drag(320, 327.5f, 340, 347.5f);
            Assert.Equal(new RectangleF(280, 272.5f, 60, 75), desk.Bounds);
        }

        [Fact]
        public void ZoomButtonsZoomInOutAndBackToActualSize()
        {
            Button("Zoom in");
            // The steps are not symmetric: one zoom in gives 125, then two zoom outs give 80. The
            // 100% button restores 100.
            Assert.Equal(125, View.ZoomFactor);
            Button("Zoom out");
            Button("Zoom out");
            Assert.Equal(80, View.ZoomFactor);
            Button("100%");
            Assert.Equal(100, View.ZoomFactor);
        }

        [Fact]
        public void SaveThenOpenKeepsThePlanAndItsFieldsAndAMissingFieldFallsBackToItsDefault()
        {
            // The folder, with the image and XML inside it, is removed in finally even when an
            // assertion fails.
            string folder = TempPath("part022");
            Directory.CreateDirectory(folder);
            try {
                string image = Path.Combine(folder, "plan.png");
                // A real image file is saved so the plan's background path points at a file that
                // exists when it is opened.
                using (var bitmap = new Bitmap(200, 100)) bitmap.Save(image);
                FloorplanDiagram saved = Diagram;
                saved.RealWorldUnits = ERealWorldUnits.eFeet;
                saved.ScalingFactor = 20;
                saved.RealWorldSizeX = 30;
                saved.RealWorldSizeY = 25;
                saved.BackgroundImageFile = image;
                saved.BackgroundScaling = 150;
                saved.BackgroundOpacity = 45;
                // A vertical wall 120 long at 50,50 is 10 thick and reaches 5 past each end,
                // giving bounds of 45 to 55 by 45 to 175 after the reload.
                saved.Nodes.Add(new NodeWallExternal(new PointF(50, 50), 120, true));
                // A table centred at 200,200 is 75 by 55 wide, so it starts at 162.5, 172.5.
                saved.Nodes.Add(new NodeTable(new PointF(200, 200)));
                var text = new NodeTextBox(new PointF(300, 100));
                text.SetEditedText("Hall");
                saved.Nodes.Add(text);

                string file = Path.Combine(folder, "plan.xml");
                Call(form, "SaveFile", file);
                Call(form, "OpenFile", file);
                FloorplanDiagram loaded = Diagram;
                // OpenFile builds a new plan object, not a reload into the old one.
                Assert.NotSame(saved, loaded);
                Assert.Equal(ERealWorldUnits.eFeet, loaded.RealWorldUnits);
                Assert.Equal(new[] { 20, 30, 25, 150, 45 }, new[] { loaded.ScalingFactor, loaded.RealWorldSizeX, loaded.RealWorldSizeY, loaded.BackgroundScaling, loaded.BackgroundOpacity });
                Assert.Equal(image, loaded.BackgroundImageFile);
                NodeWallExternal wall = Nodes<NodeWallExternal>().Single();
                Assert.True(wall.IsVertical);
                Assert.Equal(10, wall.WallWidth);
                Assert.Equal(RectangleF.FromLTRB(45, 45, 55, 175), wall.Bounds);
                Assert.Equal(new RectangleF(162.5f, 172.5f, 75, 55), Nodes<NodeTable>().Single().Bounds);
                Assert.Equal("Hall", Nodes<NodeTextBox>().Single().GetTextToEdit());

                var document = new XmlDocument();
                document.Load(file);
                // Only BackgroundOpacity is removed from the root element. Reopening shows one
                // message and falls back to the default opacity, while the other fields, such as
                // scaling 150, still load.
                document.DocumentElement.RemoveChild(document.DocumentElement["BackgroundOpacity"]);
                document.Save(file);
                Assert.Single(Dialogs(() => Call(form, "OpenFile", file)));
                Assert.Equal(FloorplanDiagram.CDefaultBackgroundOpacity, Diagram.BackgroundOpacity);
                Assert.Equal(150, Diagram.BackgroundScaling);
            }
            finally {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AfterADamagedFileFailsToLoadThePlanStillReadsTheNextFilesFields()
        {
            string folder = TempPath("part022");
            Directory.CreateDirectory(folder);
            try {
                Diagram.RealWorldUnits = ERealWorldUnits.eFeet;
                Diagram.ScalingFactor = 20;
                Diagram.RealWorldSizeX = 30;
                Diagram.Nodes.Add(new NodeTable(new PointF(200, 200)));
                string file = Path.Combine(folder, "plan.xml"), damaged = Path.Combine(folder, "damaged.xml");
                Call(form, "SaveFile", file);
                // Renaming the node element makes a file whose load throws FileLoadException.
                File.WriteAllText(damaged, File.ReadAllText(file).Replace("NodeTable", "NodeSofa"));

                // The same plan object is used for the failed load and the good load, to check
                // that the failure does not stop the next file's units, scaling and size from
                // being read.
                var plan = new FloorplanDiagram(form);
                Assert.Throws<FileLoadException>(() => plan.LoadFromXml(damaged));
                plan.LoadFromXml(file);
                Assert.Equal(ERealWorldUnits.eFeet, plan.RealWorldUnits);
                Assert.Equal(new[] { 20, 30 }, new[] { plan.ScalingFactor, plan.RealWorldSizeX });
            }
            finally {
                Directory.Delete(folder, true);
            }
        }
    }
}
