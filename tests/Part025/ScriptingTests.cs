/*
 * Tests for a flowchart scripting form. Each test presses buttons by calling their private click
 * handlers, then runs, validates, steps through or saves the chart. Every dialog those handlers
 * open is caught by Support.Dialogs and recorded in order in shown. Script prompts are answered
 * from the answers queue, and message boxes are closed. Nodes come from the buttons through Add,
 * which takes the last node in the diagram. Links come from Link, which asks the form's
 * link-creating handler before adding them, so refused links never enter the diagram. xUnit builds
 * a new instance for each test, so the form, the recorded dialogs and the answers start fresh each
 * time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Components;
using MindFusion.Diagramming.WinForms.Samples.CS.Scripting;
using Xunit;
using static Tests.Support;

namespace Tests.Part025
{
	/// <summary>Drives part 025's form through its handlers; message boxes and prompts are answered by a timer.</summary>
	public class ScriptingTests : IDisposable
	{
		/// <summary>
		/// The form is never shown; the tests only call its handlers and read its fields.
		/// </summary>
		private readonly MainForm form = new MainForm();
		private readonly Diagram diagram;
		/// <summary>
		/// Each captured dialog as "caption: text", or as "Prompt: text" for a prompt, in the order
		/// they appeared.
		/// </summary>
		private readonly List<string> shown = new List<string>();
		/// <summary>
		/// Must hold one answer for each prompt a run will show, enqueued before that run. Dequeue
		/// throws on an empty queue.
		/// </summary>
		private readonly Queue<string> answers = new Queue<string>();

		public ScriptingTests()
		{
			diagram = Field<Diagram>(form, "diagram");
		}

		public void Dispose() => form.Dispose();

		/// <summary>Runs a button handler; each dialog it opens is recorded as "caption: text" and closed.</summary>
		private void Click(string handler) => Dialogs(() => Call(form, handler, this, EventArgs.Empty), dialog =>
		{
			// A prompt is answered and accepted by setting its DialogResult, which closes it.
			// Other dialogs are just closed.
			if (dialog is PromptDialog prompt)
			{
				shown.Add("Prompt: " + prompt.Text);
				prompt.Value = answers.Dequeue();
				prompt.DialogResult = DialogResult.OK;
			}
			else
			{
				shown.Add(dialog.Text + ": " + MessageOf(dialog));
				dialog.Close();
			}
		});

		/// <summary>
		/// Relies on each button appending its new node at the end of the diagram's node list.
		/// </summary>
		private T Add<T>(string button) where T : DiagramNode
		{
			Click(button);
			return (T)diagram.Nodes.Last();
		}

		private DiagramLink Link(DiagramNode origin, int originAnchor, DiagramNode destination)
		{
			// The link is only constructed here. It joins the diagram below only if the form's
			// validation does not cancel it.
			var link = new DiagramLink(diagram, origin, destination) { OriginAnchor = originAnchor, DestinationAnchor = 0 };
			var e = new LinkValidationEventArgs(link);
			// Calls the same handler the diagram raises while the user draws a link. A cancelled
			// link makes this method return null.
			Call(form, "OnLinkCreating", diagram, e);
			if (e.Cancel)
				return null;
			diagram.Links.Add(link);
			return link;
		}

		/// <summary>Start -> operation(code) -> End.</summary>
		private OperationNode Chart(string code)
		{
			var start = Add<TerminatorNode>("startButton_Click");
			var operation = Add<OperationNode>("operationButton_Click");
			var end = Add<TerminatorNode>("endButton_Click");
			operation.Code = code;
			// Anchor -1 for the start node, and anchor 1 of the operation for its way out.
			Link(start, -1, operation);
			Link(operation, 1, end);
			return operation;
		}

		[Fact]
		public void Buttons_AddTheirBlocks_AndClearKeepsOnlyTheVariableList()
		{
			foreach (string button in new[] { "startButton_Click", "endButton_Click", "operationButton_Click", "choiceButton_Click", "functionButton_Click" })
				Click(button);

			// A variable list node already exists before any button is pressed. The choice button
			// adds an OperationNode rather than a node type of its own.
			Assert.Equal(new[] { "VariableListNode", "TerminatorNode", "TerminatorNode", "OperationNode", "OperationNode", "FunctionNode" },
				diagram.Nodes.Select(n => n.GetType().Name));
			Assert.Equal(OperationType.Choice, ((OperationNode)diagram.Nodes[4]).Type);
			// A choice has three anchor points: one way in and two ways out.
			Assert.Equal(3, diagram.Nodes[4].AnchorPattern.Points.Count);

			Click("clearButton_Click");
			// Clearing removes every block but the variable list node.
			Assert.IsType<VariableListNode>(Assert.Single(diagram.Nodes));
		}

		[Fact]
		public void TypingCode_GrowsTheBlock()
		{
			var node = Add<OperationNode>("operationButton_Click");
			var edit = (EditComponent)node.FindComponent("Code");
			RectangleF before = node.Bounds;

			// Nine lines of text, each longer than the new block's width.
			edit.Text = "total = first + second + third;\n" + string.Join("\n", Enumerable.Range(1, 8).Select(i => "MessageBox(total * " + i + ");"));

			// The block must grow in both width and height to fit the code.
			Assert.True(node.Bounds.Width > before.Width && node.Bounds.Height > before.Height);
			// Text typed into the edit component is written through to the node's Code.
			Assert.Equal(edit.Text, node.Code);
		}

		[Fact]
		public void Links_SelfLinksAndASecondLinkFromOneAnchorAreRefused()
		{
			var choice = Add<OperationNode>("choiceButton_Click");
			var a = Add<OperationNode>("operationButton_Click");
			var b = Add<OperationNode>("operationButton_Click");

			// A link from a block to itself is refused.
			Assert.Null(Link(choice, 1, choice));
			Assert.NotNull(Link(choice, 1, a));
			// Anchor 1 already has an outgoing link, so a second one from it is refused. Anchor 2
			// still accepts one.
			Assert.Null(Link(choice, 1, b));
			Assert.NotNull(Link(choice, 2, b));
		}

		[Theory]
		[InlineData("ok", "Validation: Validation successful!")]
		[InlineData("disconnected", "Validation: Validation failed! The process contains disconnected components.")]
		[InlineData("no start", "Validation: Validation failed! The process does not have a start node.")]
		[InlineData("no end", "Validation: Validation failed! The process does not have an end node.")]
		[InlineData("choice without input", "Validation: Validation failed! A choice has an undefined input.")]
		[InlineData("choice with one output", "Validation: Validation failed! A choice has an undefined output.")]
		[InlineData("operation without output", "Validation: Validation failed! An operation has an undefined output.")]
		public void Validate_ReportsEachRule_AndSelectsTheFaultyBlock(string chart, string message)
		{
			var start = Add<TerminatorNode>("startButton_Click");
			var operation = Add<OperationNode>("operationButton_Click");
			var choice = Add<OperationNode>("choiceButton_Click");
			var end = Add<TerminatorNode>("endButton_Click");
			// The faulty block is chosen from the case name: "choice…" cases expect the choice to
			// be selected, and "operation…" cases the operation.
			OperationNode faulty = chart.StartsWith("choice") ? choice : chart.StartsWith("operation") ? operation : null;
			// The full chart is start → choice → (operation → end, end). Each case removes or
			// replaces one piece. In "choice without input" the start links to the operation,
			// leaving the choice with no incoming link.
			Link(start, -1, chart == "choice without input" ? operation : choice);
			Link(choice, 1, operation);
			if (chart != "choice with one output") Link(choice, 2, end);
			if (chart != "operation without output") Link(operation, 1, end);
			// An extra block with no links makes the chart disconnected.
			if (chart == "disconnected") Add<OperationNode>("operationButton_Click");
			if (chart == "no start") diagram.Nodes.Remove(start);
			if (chart == "no end") diagram.Nodes.Remove(end);

			Click("validateButton_Click");

			// Exactly one dialog is expected, so validation stops at the first rule that fails.
			Assert.Equal(new[] { message }, shown);
			if (faulty != null)
				Assert.Same(faulty, Assert.Single(diagram.Selection.Items));
		}

		[Fact]
		public void Run_ExecutesTheChart_WithPromptAndMessageBox()
		{
			// The script reads x through a prompt and shows y = x * 6. With the answer 7 the
			// message reads "y = 42".
			Chart("x = parseInt(Prompt(\"x =\"));\ny = x * 6;\nMessageBox(\"y = \" + y);");
			answers.Enqueue("7");

			Click("runButton_Click");

			// The message box has an empty caption, hence ": y = 42".
			Assert.Equal(new[] { "Prompt: x =", ": y = 42" }, shown);
		}

		[Fact]
		public void CallingAFunctionNodeWithTheWrongArgumentCount_IsAnExecutionError()
		{
			// Twice is called with two arguments but declared below with one parameter.
			Chart("MessageBox(Twice(1, 2));");
			var function = Add<FunctionNode>("functionButton_Click");
			function.Name = "Twice";
			function.ParameterNames = new[] { "x" };
			function.Code = "x * 2";

			Click("runButton_Click");

			// The error is reported in a single dialog, and no message from the chart appears.
			Assert.Equal(new[] { "Execution Error: The number of formal and actual arguments of the function Twice do not match." }, shown);
		}

		[Fact]
		public void StepByStep_HighlightsTheCurrentBlock_AndShowsTheVariables()
		{
			OperationNode operation = Chart("a = 20 + 22;");
			var list = Field<VariableListNode>(form, "variableListNode");

			// The first press starts stepping: the button reads Next and the variable list shows.
			Click("stepRunButton_Click");
			Assert.Equal("Next", Field<Button>(form, "stepRunButton").Text);
			Assert.True(list.Visible);
			// The second press highlights the operation as the current block before it runs.
			Click("stepRunButton_Click");
			Assert.True(operation.FindComponent("Highlight").Visible);
			// The third press runs the operation, so a shows as 42 in the variable list and the
			// highlight goes off.
			Click("stepRunButton_Click");
			Assert.Contains("42", ((GridPanel)list.FindComponent("Content")).Components.OfType<TextComponent>().Select(t => t.Text));
			Assert.False(operation.FindComponent("Highlight").Visible);
			// The fourth press ends the run, restoring the button text, hiding the list and
			// showing no dialog.
			Click("stepRunButton_Click");

			Assert.Equal("Step by step", Field<Button>(form, "stepRunButton").Text);
			Assert.False(list.Visible);
			Assert.Empty(shown);
		}

		[Fact]
		public void SavedChart_LoadsBackAndRuns()
		{
			Chart("MessageBox(3 * 4);");
			string file = Path.GetTempFileName();
			diagram.SaveToXml(file);
			Click("clearButton_Click");

			diagram.LoadFromXml(file);
			// Called after LoadFromXml, so the form picks up the loaded chart. The last assertion
			// checks that its variableListNode field points at the loaded list node.
			Call(form, "OnDiagramLoaded");
			File.Delete(file);
			Click("runButton_Click");

			Assert.Equal(new[] { ": 12" }, shown);
			Assert.Same(diagram.Nodes.OfType<VariableListNode>().Single(), Field<VariableListNode>(form, "variableListNode"));
		}

		[Theory]
		[InlineData("Factorial", new[] { "5" }, "5! = 120")]
		[InlineData("Gcd", new[] { "16", "48" }, "Gcd(16, 48) = 16")]
		[InlineData("Fibonacci", new[] { "10" }, "Fib(10) = 55")]
		public void Examples_LoadOnDoubleClick_AndComputeTheirResult(string example, string[] input, string result)
		{
			var list = Field<ListBox>(form, "examplesListBox");
			list.SelectedItem = example;
			// Double-clicking the selected example loads that chart. Its prompts take the queued
			// input values.
			Click("examplesListBox_DoubleClick");
			foreach (string value in input)
				answers.Enqueue(value);

			Click("runButton_Click");

			Assert.Equal(": " + result, shown.Last());
			// One prompt per input value, followed by the result message.
			Assert.Equal(input.Length + 1, shown.Count);
		}
	}
}
