/*
 * Tests for a class-diagram form that reads an assembly's exported types into tables,
 * base-to-derived links and a namespace tree. Most tests load this test assembly, whose small
 * sample types (Kennel, Animal, Dog, Cat, Coat) give known rows, links and tree nodes. Load
 * replays the form's private loading steps by reflection in a fixed order: reset the work map,
 * process the file, generate links, arrange. The tests then read the form's private diagram, view,
 * tree and overview fields to check the result. They also drive mouse clicks on the view and
 * overview, checking table scrolling, section folding and view movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.ClassDiagram;
using Tests.Part024.Sample;
using Xunit;
using static Tests.Support;

// A type the tests find in their own assembly outside any namespace.
public class Kennel
{
    /// <summary>
    /// Kennel's own member, shown in a table that the tests find through the empty-named namespace
    /// node.
    /// </summary>
    public int Places;
}

namespace Tests.Part024.Sample
{
    // Types the tests find in their own assembly when they load it into the class diagram.
    public class Animal
    {
        /// <summary>
        /// The first test expects exactly these members as rows, sorted by name in each section: a
        /// constructor row plus four methods, then two properties and two fields. With three
        /// section headers that makes twelve rows.
        /// </summary>
        public int Age;
        public int Weight;
        public string Name { get; set; }
        public int Legs { get; set; }
        public void Eat() { }
        public void Run() { }
        public void Sleep() { }
        public void Walk() { }
    }

    /// <summary>
    /// Deriving from Animal gives Animal's table one outgoing link and puts Dog's table a layer
    /// below it.
    /// </summary>
    public class Dog : Animal
    {
        /// <summary>
        /// Expected as a child of Dog's node in the namespace tree.
        /// </summary>
        public void Bark() { }
    }

    /// <summary>
    /// A second derived type, so Animal has two links and the layout must place Dog and Cat side by
    /// side.
    /// </summary>
    public class Cat : Animal
    {
    }

    /// <summary>
    /// The only enum here, which the tests expect inside the ":enums" container.
    /// </summary>
    public enum Coat
    {
        Short, Long
    }
}

namespace Tests.Part024
{
    public class ClassDiagramTests
    {
        /// <summary>What File > Load Assembly does once the file dialog returned the file.</summary>
        private static void Load(MainForm form, string file)
        {
            // Starts from an empty work map, as the menu command does before it processes a file.
            SetField(form, "_workMap", new Hashtable());
            Call(form, "ProcessAssembly", file);
            Call(form, "GenerateLinks");
            Call(form, "Arrange");
        }

        /// <summary>
        /// Shows the form so its Load handler runs, then loads the assembly that holds these tests
        /// and the sample types.
        /// </summary>
        private static MainForm Loaded()
        {
            MainForm form = Shown(new MainForm());
            Load(form, typeof(Animal).Assembly.Location);
            return form;
        }

        /// <summary>
        /// Each table's Tag is a tree node whose Tag is the Type. Single throws if no table, or
        /// more than one table, maps to the type.
        /// </summary>
        private static TableNode Table(MainForm form, Type type) =>
            Field<Diagram>(form, "diagram").Nodes.OfType<TableNode>().Single(t => ((TreeNode)t.Tag).Tag == type);

        /// <summary>A press and release at the point of the diagram, as the user clicks the view.</summary>
        private static void Click(MainForm form, PointF doc) => Support.Click(Field<DiagramView>(form, "diagramView"), doc);

        [Fact]
        public void LoadMakesOneTablePerExportedTypeLinkedFromBaseToDerivedTypeAndFillsTheSortedTree()
        {
            using (MainForm form = Loaded())
            {
                Diagram diagram = Field<Diagram>(form, "diagram");
                // Sorting both sides by full name means every exported type, including the test
                // classes and the enum, must have exactly one table. A missing or duplicate table
                // fails the comparison.
                Type[] exported = typeof(Animal).Assembly.GetExportedTypes();
                Assert.Equal(exported.Select(t => t.FullName).OrderBy(n => n),
                    diagram.Nodes.OfType<TableNode>().Select(t => ((Type)((TreeNode)t.Tag).Tag).FullName).OrderBy(n => n));

                // Links run from the base type's table to each derived type's table; the tree puts the base above.
                TableNode animal = Table(form, typeof(Animal)), dog = Table(form, typeof(Dog)), cat = Table(form, typeof(Cat));
                // Both sides are ordered by X, so the check does not depend on the order in which
                // the links were created.
                Assert.Equal(new[] { cat, dog }.OrderBy(t => t.Bounds.X), animal.OutgoingLinks.Select(l => l.Destination).OrderBy(t => t.Bounds.X));
                // Only types whose base is also exported get a link: Dog and Cat count, while
                // types deriving from Object or Enum do not.
                Assert.Equal(exported.Count(t => t.BaseType != null && exported.Contains(t.BaseType)), diagram.Links.Count);
                Assert.True(animal.Bounds.Bottom < dog.Bounds.Top);
                Assert.Equal(dog.Bounds.Top, cat.Bounds.Top);
                Assert.False(dog.Bounds.IntersectsWith(cat.Bounds));

                // Sections with the member rows; property and field types in grey bold markup; enums grouped.
                Assert.Equal(new[] { "<b>Methods</b>", "Animal", "Eat", "Run", "Sleep", "Walk", "<b>Properties</b>",
                    "Legs : <color=#777777><b>Int32</b></color>", "Name : <color=#777777><b>String</b></color>", "<b>Fields</b>",
                    "Age : <color=#777777><b>Int32</b></color>", "Weight : <color=#777777><b>Int32</b></color>" },
                    Enumerable.Range(0, animal.RowCount).Select(r => animal.Rows[r].Header ? animal[0, r].Text : animal[1, r].Text));
                // Enum tables are grouped by being placed in the node that FindNode returns for
                // the ":enums" key.
                Assert.Same(diagram.FindNode(":enums"), Table(form, typeof(Coat)).Container);

                // The namespace tree: Tests > Part0NN nodes in order, the sample's types and members below.
                TreeView tree = Field<TreeView>(form, "_tree");
                TreeNode tests = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Tests");
                // Only children drawn with that image index count as namespace nodes. Their texts
                // must already equal their invariant-culture sort.
                string[] namespaces = tests.Nodes.Cast<TreeNode>().Where(n => n.ImageIndex == 13).Select(n => n.Text).ToArray();
                Assert.Equal(namespaces.OrderBy(n => n, StringComparer.InvariantCulture), namespaces);
                // Walks Tests > Part024 > Sample, which mirrors this file's namespace nesting.
                TreeNode sample = tests.Nodes.Cast<TreeNode>().Single(n => n.Text == "Part024").Nodes.Cast<TreeNode>().Single(n => n.Text == "Sample");
                Assert.Contains("Bark", sample.Nodes.Cast<TreeNode>().Single(n => n.Text == "Dog").Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void ATypeOutsideAnyNamespaceGetsItsTableAndSitsUnderAnUnnamedNamespaceNode()
        {
            using (MainForm form = Loaded())
            {
                // The caption is the bare type name in bold markup, with no namespace prefix.
                Assert.Equal("<b>Kennel</b>", Table(form, typeof(Kennel)).Caption);
                // A type without a namespace hangs under a top-level node whose text is empty.
                TreeNode global = Field<TreeView>(form, "_tree").Nodes.Cast<TreeNode>().Single(n => n.Text == "");
                Assert.Same(typeof(Kennel), global.Nodes.Cast<TreeNode>().Single(n => n.Text == "Kennel").Tag);
            }
        }

        [Fact]
        public void LoadingTheCoreLibraryShowsObjectWithoutABaseTypeAndLinksItToItsSubclasses()
        {
            using (MainForm form = Shown(new MainForm()))
            {
                // Loads the core library instead of the test assembly, so Object itself gets a
                // table.
                Load(form, typeof(object).Assembly.Location);
                TableNode obj = Table(form, typeof(object));
                // The tooltip carries the full type name.
                Assert.Equal("System.Object", obj.ToolTip);
                // Random derives directly from Object, so its table must be a destination of
                // Object's outgoing links.
                Assert.Contains(Table(form, typeof(Random)), obj.OutgoingLinks.Select(l => l.Destination));
            }
        }

        [Fact]
        public void AFileThatIsNoAssemblyShowsWhyItFailedAndLeavesTheDiagramEmpty()
        {
            using (MainForm form = Loaded())
            {
                // A temporary file holding plain text, so reading it as an assembly fails.
                string file = Path.GetTempFileName();
                File.WriteAllText(file, "no assembly");
                var messages = new List<string>();
                // Loads into a form that already shows the test assembly. Each dialog is recorded
                // as "caption|message" and closed so the load can return.
                Dialogs(() => Load(form, file), box =>
                {
                    messages.Add(box.Text + "|" + MessageOf(box));
                    box.Close();
                });
                File.Delete(file);

                // Only the prefix is fixed, because the reason text comes from the failure.
                Assert.StartsWith("Class Diagrammer|Failed to load assembly.\nReason: ", messages.Single());
                // Both the diagram and the tree must be empty afterwards, even though the earlier
                // load had filled them.
                Assert.Empty(Field<Diagram>(form, "diagram").Nodes);
                Assert.Empty(Field<TreeView>(form, "_tree").Nodes);
            }
        }

        [Fact]
        public void ClickingTheArrowsOfATallTableScrollsItOneRow()
        {
            using (MainForm form = Loaded())
            {
                TableNode animal = Table(form, typeof(Animal));
                // The table's height is fixed, so Animal's twelve rows do not all fit and the
                // arrows are needed.
                Assert.Equal(7 + 8 * 5, animal.Bounds.Height);
                // The arrows sit at the top right, the size of the arrow picture: up first, down below it.
                SizeF arrow = Field<DiagramView>(form, "diagramView").ClientToDoc(new Rectangle(0, 0, 19, 19)).Size;
                RectangleF b = animal.Bounds;
                // Centre of the up arrow: 1.5 units in from the right edge and 1 unit down from
                // the top.
                var up = new PointF(b.Right - 1.5f - arrow.Width / 2, b.Y + 1 + arrow.Height / 2);
                // The down arrow's centre is one arrow height plus a 0.2 gap below the up arrow.
                var down = new PointF(up.X, up.Y + arrow.Height + 0.2f);

                Click(form, down);
                // Each click moves the first visible row by one: down takes it to 1, and up brings
                // it back to 0.
                Assert.Equal(1, animal.CurrentScrollRow);
                Click(form, up);
                Assert.Equal(0, animal.CurrentScrollRow);
            }
        }

        [Fact]
        public void ClickingASectionHeadersButtonFoldsAndUnfoldsItsRows()
        {
            using (MainForm form = Loaded())
            {
                TableNode animal = Table(form, typeof(Animal));
                // The Properties header is the seventh row; its button is at the row's left end.
                var button = new PointF(animal.Bounds.X + 2, animal.Bounds.Y + animal.CaptionHeight + 6.5f * animal.RowHeight);

                Click(form, button);
                Assert.False(animal.Rows[6].Expanded);
                // Rows counted for the arrows: the folded header and the Fields header after it stay.
                Assert.Equal(10, Call(form, "GetRowCount", animal));
                Click(form, button);
                Assert.True(animal.Rows[6].Expanded);
                Assert.Equal(12, Call(form, "GetRowCount", animal));
            }
        }

        [Fact]
        public void PressingTheOverviewMovesTheViewThere()
        {
            using (MainForm form = Loaded())
            {
                DiagramView view = Field<DiagramView>(form, "diagramView");
                Overview overview = Field<Overview>(form, "_overview");
                Diagram diagram = Field<Diagram>(form, "diagram");
                // The ":enums" container lies outside the visible part of the view when the test
                // starts, as the check below confirms.
                RectangleF enums = diagram.FindNode(":enums").Bounds;
                var target = new PointF(enums.X + enums.Width / 2, enums.Y + 10);
                // Document units to overview pixels: pixels per unit at 96 DPI, times the
                // overview's scale factor read as a percentage.
                float scale = diagram.MeasureUnit.PixelsPerUnit(96) * overview.ScaleFactor / 100;
                // The offset from the diagram's origin is scaled, then shifted by
                // AutoScrollPosition, which is zero or negative when the overview is scrolled.
                var press = new Point((int)((target.X - diagram.Bounds.X) * scale) + overview.AutoScrollPosition.X,
                    (int)((target.Y - diagram.Bounds.Y) * scale) + overview.AutoScrollPosition.Y);
                Assert.False(view.ClientToDoc(view.ClientRectangle).Contains(target));

                // A left press and release at the same overview pixel, which should move the view
                // so that the target shows.
                Call(overview, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, press.X, press.Y, 0));
                Call(overview, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, press.X, press.Y, 0));

                Assert.True(view.ClientToDoc(view.ClientRectangle).Contains(target));
            }
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            MainForm form = Shown(new MainForm());
            // Raises the Exit menu handler directly. The handler must close the form, which
            // disposes it.
            Raise(form, "_menuExit_Click");
            Assert.True(form.IsDisposed);
        }
    }
}
