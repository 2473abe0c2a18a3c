// Stand-in pieces of the diagram library's Diagram written for part 025 (their owners' full versions
// may replace them): display options, custom drawing of links and anchor points, focus of node
// components and the graphics used to measure them.
using System;
using System.Collections.Generic;
using System.Drawing;
using MindFusion.Diagramming.Components;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public enum CustomDraw
	{
		None, Additional, Full, AdditionalFull, AfterDrawingItem
	}

	public class DrawAnchorPointEventArgs : EventArgs
	{
		public DrawAnchorPointEventArgs(Graphics graphics, DiagramNode node, AnchorPattern pattern, int index, PointF location)
		{
			Graphics = graphics;
			Node = node;
			AnchorPattern = pattern;
			AnchorIndex = index;
			Location = location;
		}

		/// <summary>Draws in diagram units (its transform maps them to pixels).</summary>
		public Graphics Graphics { get; }
		public DiagramNode Node { get; }
		public AnchorPattern AnchorPattern { get; }
		public int AnchorIndex { get; }
		public PointF Location { get; }
	}

	public class DrawLinkEventArgs : EventArgs
	{
		public DrawLinkEventArgs(Graphics graphics, DiagramLink link)
		{
			Graphics = graphics;
			Link = link;
		}

		public Graphics Graphics { get; }
		public DiagramLink Link { get; }
		public PointCollection Points => Link.ControlPoints;
	}

	public partial class Diagram
	{
		private static readonly Bitmap measureBitmap = new Bitmap(1, 1);
		private ComponentBase focusedComponent;

		public bool RoundedLinks { get; set; }
		public bool SelectionOnTop { get; set; } = true;
		public CustomDraw LinkCustomDraw { get; set; } = CustomDraw.None;

		/// <summary>Raised after a node is drawn, once per anchor point, so the part can mark it.</summary>
		public event EventHandler<DrawAnchorPointEventArgs> DrawAnchorPoint;

		/// <summary>Raised after a link is drawn when LinkCustomDraw asks for it.</summary>
		public event EventHandler<DrawLinkEventArgs> DrawLink;

		/// <summary>The node component that takes keyboard input (an edit being typed in), or null.</summary>
		public ComponentBase FocusedComponent
		{
			get { return focusedComponent; }
			set
			{
				if (focusedComponent == value)
					return;
				focusedComponent = value;
				FocusedComponentChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		internal event EventHandler FocusedComponentChanged;

		/// <summary>A graphics in the diagram's unit for measuring text and components.</summary>
		public IGraphics CreateMeasureGraphics()
		{
			Graphics g = Graphics.FromImage(measureBitmap);
			g.PageUnit = MeasureUnit.GraphicsUnit;
			return new GdiGraphics(g);
		}

		/// <summary>Custom drawing after each item, in diagram coordinates.</summary>
		partial void DrawItemOverlay(IGraphics graphics, DiagramItem item)
		{
			if (item is DiagramNode drawn && drawn.CustomDraw == CustomDraw.Additional)
				DrawNode?.Invoke(this, new DrawNodeEventArgs(drawn, graphics, drawn.Bounds));
			Graphics g = (graphics as GdiGraphics)?.Graphics;
			if (g == null)
				return;
			if (item is DiagramLink link && LinkCustomDraw == CustomDraw.AfterDrawingItem)
				DrawLink?.Invoke(this, new DrawLinkEventArgs(g, link));
			else if (item is DiagramNode node && node.AnchorPattern != null && DrawAnchorPoint != null)
				for (int i = 0; i < node.AnchorPattern.Points.Count; i++)
					DrawAnchorPoint(this, new DrawAnchorPointEventArgs(g, node, node.AnchorPattern, i,
						node.AnchorPattern.Points[i].GetPosition(node.Bounds)));
		}
	}
}
