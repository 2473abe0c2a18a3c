// Stand-in pieces of the diagram library's Diagram written for part 025 (their owners' full versions
// may replace them): display options, custom drawing of links and anchor points, the link-creating
// check, focus of node components and the graphics used to measure them.
using System;
using System.Collections.Generic;
using System.Drawing;
using MindFusion.Diagramming.Components;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public enum ShowAnchors
	{
		Always, Never, Auto, Selected, Connected
	}

	public enum CustomDraw
	{
		None, Additional, Full, AdditionalFull, AfterDrawingItem
	}

	public enum HandlesStyle
	{
		SquareHandles, DiagonalCross, HatchHandles, MoveOnly, RoundedRectangle, MovingVertices
	}

	public enum ModificationStart
	{
		SelectedOnly, AutoHandles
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

		public bool RouteLinks { get; set; }
		public bool RoundedLinks { get; set; }
		public bool SelectionOnTop { get; set; } = true;
		public ShowAnchors ShowAnchors { get; set; } = ShowAnchors.Auto;
		public float ShadowOffsetX { get; set; } = 1;
		public float ShadowOffsetY { get; set; } = 1;
		public CustomDraw LinkCustomDraw { get; set; } = CustomDraw.None;
		public HandlesStyle LinkHandlesStyle { get; set; } = HandlesStyle.SquareHandles;

		/// <summary>Raised after a node is drawn, once per anchor point, so the part can mark it.</summary>
		public event EventHandler<DrawAnchorPointEventArgs> DrawAnchorPoint;

		/// <summary>Raised after a link is drawn when LinkCustomDraw asks for it.</summary>
		public event EventHandler<DrawLinkEventArgs> DrawLink;

		/// <summary>Raised before a link drawn by the user is added; Cancel refuses it.</summary>
		public event EventHandler<LinkValidationEventArgs> LinkCreating;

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

		/// <summary>False when a handler cancels the link.</summary>
		internal bool RaiseLinkCreating(DiagramLink link)
		{
			var e = new LinkValidationEventArgs(link);
			LinkCreating?.Invoke(this, e);
			return !e.Cancel;
		}

		/// <summary>Custom drawing after each item, in diagram coordinates.</summary>
		partial void DrawItemOverlay(IGraphics graphics, DiagramItem item)
		{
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

	public abstract partial class DiagramNode
	{
		public HandlesStyle HandlesStyle { get; set; } = HandlesStyle.SquareHandles;

		/// <summary>Moves the node to the top of the drawing order.</summary>
		public void ZTop(bool preserveGroups)
		{
			if (Parent == null)
				return;
			DiagramNodeCollection nodes = Parent.Nodes;
			int index = nodes.IndexOf(this);
			if (index < 0)
				return;
			// The indexer replaces in place without removing the node's links.
			for (int i = index; i < nodes.Count - 1; i++)
				nodes[i] = nodes[i + 1];
			nodes[nodes.Count - 1] = this;
			Invalidate();
		}
	}
}
