// Builds the example flowcharts (Factorial, Gcd, Fib) of part 025 and writes them, saved through the
// diagram's own XML format, into the part's Properties/Resources.resx.
// Run from this folder: dotnet build && mono bin/Debug/net48/MakeExamples.exe ../../src/Properties/Resources.resx
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms.Samples.CS.Scripting;

namespace MakeExamples
{
	static class Program
	{
		static Diagram diagram;

		static TerminatorNode Terminator(TerminatorNodeType type, float x, float y)
		{
			var node = new TerminatorNode(diagram);
			node.Bounds = new RectangleF(x, y, 24, 8);
			node.Type = type;
			diagram.Nodes.Add(node);
			return node;
		}

		static OperationNode Block(OperationType type, float x, float y, string code)
		{
			var node = new OperationNode(diagram);
			node.Type = type;
			node.Bounds = new RectangleF(x, y, 40, 30);
			node.Code = code;
			diagram.Nodes.Add(node);
			return node;
		}

		static void Link(DiagramNode origin, int originAnchor, DiagramNode destination, int destinationAnchor)
		{
			var link = new DiagramLink(diagram, origin, destination);
			link.OriginAnchor = originAnchor;
			link.DestinationAnchor = destinationAnchor;
			link.UpdateFromNodes();
			diagram.Links.Add(link);
		}

		/// <summary>A new diagram set up like the form's, with its hidden variable list.</summary>
		static void NewDiagram()
		{
			diagram = new Diagram();
			diagram.LinkShape = LinkShape.Cascading;
			var list = new VariableListNode(diagram);
			list.Visible = false;
			diagram.Nodes.Add(list);
		}

		static string Factorial()
		{
			NewDiagram();
			var start = Terminator(TerminatorNodeType.Start, 20, 5);
			var input = Block(OperationType.Operation, 12, 20, "n = parseInt(Prompt(\"n =\"));\nresult = 1;\ni = 1;");
			var test = Block(OperationType.Choice, 12, 65, "i <= n");
			var step = Block(OperationType.Operation, 12, 110, "result = result * i;\ni = i + 1;");
			var output = Block(OperationType.Operation, 80, 110, "MessageBox(n + \"! = \" + result);");
			var end = Terminator(TerminatorNodeType.End, 88, 160);
			Link(start, -1, input, AnchorTags.TopArrow);
			Link(input, 1, test, 0);
			Link(test, AnchorTags.Yes, step, 0);
			Link(step, 1, test, 0);
			Link(test, AnchorTags.No, output, 0);
			Link(output, 1, end, -1);
			return diagram.SaveToXml().OuterXml;
		}

		static string Gcd()
		{
			NewDiagram();
			var start = Terminator(TerminatorNodeType.Start, 20, 5);
			var input = Block(OperationType.Operation, 12, 20, "a = parseInt(Prompt(\"a =\"));\nb = parseInt(Prompt(\"b =\"));");
			var init = Block(OperationType.Operation, 12, 60, "smaller = (a < b) ? a : b;\nresult = 1;\ni = 2;");
			var loop = Block(OperationType.Choice, 12, 100, "i <= smaller");
			var divides = Block(OperationType.Choice, 12, 145, "a % i == 0 && b % i == 0");
			var keep = Block(OperationType.Operation, 12, 190, "result = i;");
			var next = Block(OperationType.Operation, 80, 230, "i = i + 1;");
			var output = Block(OperationType.Operation, 140, 145, "MessageBox(\"Gcd(\" + a + \", \" + b + \") = \" + result);");
			var end = Terminator(TerminatorNodeType.End, 160, 200);
			Link(start, -1, input, 0);
			Link(input, 1, init, 0);
			Link(init, 1, loop, 0);
			Link(loop, AnchorTags.Yes, divides, 0);
			Link(divides, AnchorTags.Yes, keep, 0);
			Link(divides, AnchorTags.No, next, 0);
			Link(keep, 1, next, 0);
			Link(next, 1, loop, 0);
			Link(loop, AnchorTags.No, output, 0);
			Link(output, 1, end, -1);
			return diagram.SaveToXml().OuterXml;
		}

		static string Fib()
		{
			NewDiagram();
			var start = Terminator(TerminatorNodeType.Start, 20, 5);
			var input = Block(OperationType.Operation, 12, 20, "n = parseInt(Prompt(\"n =\"));");
			var output = Block(OperationType.Operation, 12, 65, "MessageBox(\"Fib(\" + n + \") = \" + Fib(n));");
			var end = Terminator(TerminatorNodeType.End, 20, 110);
			var function = new FunctionNode(diagram);
			function.Bounds = new RectangleF(100, 20, 40, 30);
			function.Name = "Fib";
			function.ParameterNames = new[] { "n" };
			function.Code = "if (n <= 2) 1;\nelse Fib(n - 1) + Fib(n - 2);";
			diagram.Nodes.Add(function);
			Link(start, -1, input, 0);
			Link(input, 1, output, 0);
			Link(output, 1, end, -1);
			return diagram.SaveToXml().OuterXml;
		}

		static int Main(string[] args)
		{
			// The form's static constructor registers the node classes under their saved names.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MainForm).TypeHandle);
			string path = args.Length > 0 ? args[0] : "Resources.resx";
			var resx = new XmlDocument();
			resx.Load(path);
			foreach (var example in new[] { Tuple.Create("Factorial", Factorial()), Tuple.Create("Gcd", Gcd()), Tuple.Create("Fib", Fib()) })
			{
				var data = (XmlElement)resx.SelectSingleNode("/root/data[@name='" + example.Item1 + "']");
				data["value"].InnerText = example.Item2;
			}
			var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
			using (XmlWriter writer = XmlWriter.Create(path, settings))
				resx.Save(writer);
			Console.WriteLine("Wrote " + path);
			return 0;
		}
	}
}
