// Stand-in for the diagram library's Diagram: custom drawing of nodes, styled text, table and grid
// settings and the selection style, written from part 024's calls.
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>Whether the DrawNode event draws over a node's standard look.</summary>
	/// <summary>How links attach to tables: to the whole table, or also to rows.</summary>
	public enum TableConnectionStyle
	{
		Standard, Rows
	}

	/// <summary>How selected items are marked.</summary>
	public enum SelectionStyle
	{
		SelectionHandles, DashSelection
	}

	public class DrawNodeEventArgs : System.EventArgs
	{
		public DrawNodeEventArgs(DiagramNode node, IGraphics graphics, RectangleF bounds)
		{
			Node = node;
			Graphics = graphics;
			Bounds = bounds;
		}

		public DiagramNode Node { get; }
		public IGraphics Graphics { get; }
		/// <summary>The node's rectangle in diagram coordinates, the coordinates Graphics draws in.</summary>
		public RectangleF Bounds { get; }
	}

	public abstract partial class DiagramNode
	{
		public CustomDraw CustomDraw { get; set; }
	}

	public partial class Selection
	{
		public SelectionStyle Style { get; set; }
	}

	public partial class Diagram
	{
		/// <summary>Whether node and cell texts are read as markup (&lt;b&gt;, &lt;i&gt;, &lt;u&gt;, &lt;color=#rrggbb&gt;).</summary>
		public bool EnableStyledText { get; set; }


		/// <summary>Scales the corner radius of rounded outlines.</summary>
		public float RoundRectFactor { get; set; } = 1;

		/// <summary>Rows: a link drawn from or to a table row joins that row; Standard: the whole table.</summary>
		public TableConnectionStyle TableConnectionStyle { get; set; } = TableConnectionStyle.Rows;

		/// <summary>The handles style new tables take.</summary>
		public HandlesStyle TableHandlesStyle { get; set; } = HandlesStyle.SquareHandles;

		/// <summary>Raised after a node whose CustomDraw is Additional has drawn itself.</summary>
		public event EventHandler<DrawNodeEventArgs> DrawNode;
	}
}
