/*
 * Tests the logic-gate sample through its form's handlers and its clsBLL helpers. Place selects a
 * toolbox entry by index, calls the diagram-click handler and returns whichever node was added;
 * Link connects nodes through the diagram factory. Answering closes every dialog an action opens
 * and first records the text it showed, because a closed result form is disposed. The truth-table
 * menu handler is raised through Generate, and the tests inspect the dialogs it returns, either a
 * ResultForm or a message box. The tests that save circuits write temporary files and delete them
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms.Samples.CS.LogicGates;
using Xunit;
using static Tests.Support;

namespace Tests.Part023
{
    public class LogicGatesTests
    {
        /// <summary>
        /// Toolbox indexes. START0 and START1 are adjacent, so START0 plus an input bit gives the
        /// start for that value.
        /// </summary>
        private const int AND = 0, NOT = 3, CIRCUIT = 7, START0 = 8, START1 = 9, TERMINATOR = 10;

        private static MainForm Start() => Shown(new MainForm());

        /// <summary>Selects the toolbox item and left-clicks the canvas, as the view reports a click; returns the new node.</summary>
        private static ShapeNode Place(MainForm form, int type, float x, float y)
        {
            ListView toolbox = Field<ListView>(form, "lsvToolbox");
            // Only the item at the given index stays selected, so the click places that type of
            // node.
            foreach (ListViewItem item in toolbox.Items)
                item.Selected = item.Index == type;
            Diagram diagram = Field<Diagram>(form, "diagram");
            // Nodes are copied out before the click. Except then finds the one added, and
            // SingleOrDefault gives null when the click is refused, as with a second terminator.
            DiagramNode[] before = diagram.Nodes.ToArray();
            Call(form, "diagram_Clicked", diagram, new DiagramEventArgs(new PointF(x, y), MouseButtons.Left));
            return (ShapeNode)diagram.Nodes.Except(before).SingleOrDefault();
        }

        private static void Link(MainForm form, DiagramNode from, DiagramNode to) =>
            Field<Diagram>(form, "diagram").Factory.CreateDiagramLink(from, to);

        /// <summary>Each answered dialog's text as it was shown (the result form is disposed once closed).</summary>
        private static readonly ConditionalWeakTable<Form, string> shownTexts = new ConditionalWeakTable<Form, string>();

        /// <summary>Runs the action and closes every dialog it opens with the answer, returning them (message boxes and the result form).</summary>
        private static List<Form> Answering(System.Action action, DialogResult answer = DialogResult.OK) => Dialogs(action, open =>
        {
            // The text is collected before Close, because a result form is no longer readable
            // after it is disposed.
            shownTexts.Add(open, string.Join(" ", new[] { open.Text, MessageOf(open) }
                .Concat(open.Controls.Cast<Control>().Select(c => c.Text))));
            // DialogResult is set before Close so the ShowDialog caller receives this answer.
            open.DialogResult = answer;
            open.Close();
        });

        /// <summary>The answered dialog's title, its controls' texts and, for a message box, its message, as shown.</summary>
        private static string TextOf(Form dialog) => shownTexts.TryGetValue(dialog, out string text) ? text : null;

        private static List<Form> Generate(MainForm form) => Answering(() => Raise(form, "mitGenerateTruthTable_Click"));

        [Theory]
        [InlineData(0, "0001")]
        [InlineData(1, "1110")]
        [InlineData(2, "1000")]
        [InlineData(3, "1100")]
        [InlineData(4, "0111")]
        [InlineData(5, "1001")]
        [InlineData(6, "0110")]
        public void EachGateGivesItsOutputThroughCircuitResultBuilder(int gate, string outputs)
        {
            // One output digit is added for each input pair, in the order 00, 01, 10, 11, so AND
            // builds "0001".
            string results = "";
            foreach (int[] inputs in new[] { new[] { 0, 0 }, new[] { 0, 1 }, new[] { 1, 0 }, new[] { 1, 1 } })
            {
                // Rows as MainForm fills them: two starts feeding the gate (NOT takes the first only), the gate feeding the terminator.
                DataTable table = clsBLL.BuildTransactionTable();
                // A one-input gate leaves the second start row and the gate's second input
                // unlinked.
                bool two = clsBLL.InputsOf(gate) == 2;
                table.Rows.Add(-15, -15, -15, -15, 2, gate, 0, START0 + inputs[0], -15, -15, -15, "1:START", 1);
                table.Rows.Add(-15, -15, -15, -15, two ? 2 : -15, two ? gate : -15, 1, START0 + inputs[1], -15, -15, -15, "2:START", 2);
                table.Rows.Add(0, two ? 1 : -15, START0 + inputs[0], two ? START0 + inputs[1] : -15, 3, TERMINATOR, 2, gate, -15, -15, -15, "GATE", DBNull.Value);
                table.Rows.Add(2, -15, gate, -15, -15, -15, 3, TERMINATOR, -15, -15, -15, "TERMINATOR", DBNull.Value);
                // A fresh table is built for each input pair and passed by reference.
                results += clsBLL.CircuitResultBuilder(ref table);
            }
            Assert.Equal(outputs, results);
        }

        [Fact]
        public void StartShowsTheToolboxAndTheInstructionBoxWhichTheFirstClickRemoves()
        {
            MainForm form = Start();
            Diagram diagram = Field<Diagram>(form, "diagram");
            // Eleven toolbox items and eleven icons match the indexes 0 to 10 used by the
            // constants.
            Assert.Equal(11, Field<ListView>(form, "lsvToolbox").Items.Count);
            Assert.Equal(11, Field<ImageList>(form, "ilsIcons").Images.Count);
            // The node found by tag 42 is there at start, and the first placement removes it.
            Assert.NotNull(diagram.FindNode(42));

            ShapeNode and = Place(form, AND, 100, 100);

            Assert.Null(diagram.FindNode(42));
            Assert.Equal("AND", and.Text);
            // The tag holds the type index and the node's number; the first AND placed gets "0|0".
            Assert.Equal("0|0", and.Tag);
            Assert.NotNull(and.Image);
            // Two inputs on the left side, the output on the right.
            Assert.Equal(new[] { "0 True", "0 True", "100 False" }, and.AnchorPattern.Points.Select(p => p.X + " " + p.AllowIncoming));
        }

        [Fact]
        public void ASecondTerminatorIsRefusedWithAMessage()
        {
            MainForm form = Start();
            Place(form, TERMINATOR, 100, 100);

            // A second terminator is refused, so Place returns null and only the message appears.
            List<Form> dialogs = Answering(() => Place(form, TERMINATOR, 300, 100));

            Assert.Single(Field<Diagram>(form, "diagram").Nodes);
            Assert.Contains("There is already a terminator in the circuit", TextOf(Assert.Single(dialogs)));
        }

        [Fact]
        public void TwoInputsAndAnAndGiveTheResultAndAFourRowTruthTable()
        {
            MainForm form = Start();
            ShapeNode a = Place(form, START0, 50, 50), b = Place(form, START1, 50, 150);
            ShapeNode and = Place(form, AND, 200, 100), end = Place(form, TERMINATOR, 350, 100);
            Link(form, a, and);
            Link(form, b, and);
            Link(form, and, end);

            ResultForm result = Assert.IsType<ResultForm>(Assert.Single(Generate(form)));

            Assert.Contains("Result: 0", TextOf(result));
            // The result reports the two starts as inputs. Its table has four rows, one for each
            // combination, and only 1 1 gives 1.
            Assert.Equal(2, result.inputsCount);
            Assert.Equal(new[] { "0 0 0", "0 1 0", "1 0 0", "1 1 1" },
                result.dT.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
            Assert.Equal(new[] { "Input 1", "Input 2", "Output" }, result.dT.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The truth-table text has five lines: one more than the four input rows.
            Assert.Equal(5, result.tt.Trim().Split('\n').Length);
        }

        [Fact]
        public void AGateWithAMissingLinkIsRefused()
        {
            MainForm form = Start();
            ShapeNode a = Place(form, START1, 50, 50);
            ShapeNode and = Place(form, AND, 200, 100), end = Place(form, TERMINATOR, 350, 100);
            Link(form, a, and);
            Link(form, and, end);

            // The AND has one input link and one output link, and the check rejects this.
            Assert.False(clsBLL.IsBoxProperlyLinked(AND, 1, 1));
            Assert.Contains("Incorrect Circuit, Please check links", TextOf(Assert.Single(Generate(form))));
        }

        [Fact]
        public void ACircuitNodeNeedsAFileAndThenGivesTheSavedCircuitsOutput()
        {
            // A saved circuit: 1 AND 1.
            MainForm saved = Start();
            ShapeNode a = Place(saved, START1, 50, 50), b = Place(saved, START1, 50, 150);
            ShapeNode and = Place(saved, AND, 200, 100), end = Place(saved, TERMINATOR, 350, 100);
            Link(saved, a, and);
            Link(saved, b, and);
            Link(saved, and, end);
            // TempPath gives a base name, and the extension is appended.
            string file = TempPath("part023") + ".xml";
            Field<Diagram>(saved, "diagram").SaveToFile(file, true);

            MainForm form = Start();
            ShapeNode circuit = Place(form, CIRCUIT, 50, 50);
            ShapeNode not = Place(form, NOT, 200, 50), terminator = Place(form, TERMINATOR, 350, 50);
            Link(form, circuit, not);
            Link(form, not, terminator);
            // When the circuit node's text holds no file, generation shows one message asking for
            // a file.
            Assert.Contains("Please Select a File for the Circuit", TextOf(Assert.Single(Generate(form))));

            // What diagram_NodeClicked does with the file the user picks.
            circuit.Text = file;
            // With the saved file named, the circuit gives 1 AND 1, which is 1, and NOT turns it
            // into 0. There are no free starts, so inputsCount is 0.
            ResultForm result = Assert.IsType<ResultForm>(Assert.Single(Generate(form)));
            Assert.Contains("Result: 0", TextOf(result));
            Assert.Equal(0, result.inputsCount);
            File.Delete(file);
        }

        [Fact]
        public void TheTwelfthInputKeepsItsWholeNumber()
        {
            MainForm form = Start();
            // The counter is preset to 12, so the next start is numbered 12. Its text and its
            // column keep both digits, and NOT of 0 gives 1.
            SetField(form, "inputCounter", 12);
            ShapeNode start = Place(form, START0, 50, 50);
            ShapeNode not = Place(form, NOT, 200, 50), end = Place(form, TERMINATOR, 350, 50);
            Link(form, start, not);
            Link(form, not, end);

            ResultForm result = Assert.IsType<ResultForm>(Assert.Single(Generate(form)));

            Assert.Equal("12:START0", start.Text);
            Assert.Equal(new[] { "Input 12", "Output" }, result.dT.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Contains("Result: 1", TextOf(result));
        }

        [Fact]
        public void NodesPlacedAfterLoadingASavedCircuitTakeNewIdsAndInputNumbers()
        {
            MainForm saved = Start();
            Place(saved, START0, 50, 50);
            Place(saved, NOT, 200, 50);
            Place(saved, TERMINATOR, 350, 50);
            // A folder of its own: under Mono, pressing Open while the dialog makes thumbnails of a folder's pictures can lock up.
            string folder = Directory.CreateDirectory(TempPath("part023")).FullName, file = Path.Combine(folder, "circuit.xml");
            Field<Diagram>(saved, "diagram").SaveToFile(file, true);

            MainForm form = Start();
            // FileName is preset so that accepting the open dialog loads this file.
            Field<FileDialog>(form, "ofd").FileName = file;
            Dialogs(() => Raise(form, "mitLoad_Click"), open => open.AcceptButton.PerformClick());
            Directory.Delete(folder, true);
            ShapeNode start = Place(form, START1, 50, 150);

            // Loading one start makes the next start number 2. Node numbers carry on after the
            // three loaded nodes, so the new START1 is tagged "9|3".
            Assert.Equal("2:START1", start.Text);
            Assert.Equal(new[] { "8|0", "3|1", "10|2", "9|3" }, Field<Diagram>(form, "diagram").Nodes.Select(n => n.Tag));
        }

        [Fact]
        public void NewAsksFirstAndThenClearsTheCircuit()
        {
            MainForm form = Start();
            Place(form, AND, 100, 100);

            // Answering Yes to the confirmation clears every node and resets lastNodeId to -1.
            List<Form> dialogs = Answering(() => Raise(form, "mitNew_Click"), DialogResult.Yes);

            Assert.Contains("Are You Sure", TextOf(Assert.Single(dialogs)));
            Assert.Empty(Field<Diagram>(form, "diagram").Nodes);
            Assert.Equal(-1, Field<int>(form, "lastNodeId"));
        }
    }
}
