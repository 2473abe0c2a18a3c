// Stand-in for the diagram library's WinForms view: the mouse work for table nodes (drawing tables,
// cell clicks, moving tables by their caption) and the drawing and snapping of anchor points.
using System;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		private Point tableMouseDown;
		private MouseButtons tableMouseButton;
		private DiagramNode anchorHoverNode;

		/// <summary>Called first on a mouse press: remembers the press for the cell click, and in the linking
		/// behaviours starts moving a table dragged by its caption. True when it took the press.</summary>
		private bool TableMouseDown(MouseEventArgs e)
		{
			tableMouseDown = e.Location;
			tableMouseButton = e.Button;
			bool linking = Behavior == Behavior.LinkShapes || Behavior == Behavior.DrawLinks ||
				Behavior == Behavior.Link || Behavior == Behavior.LinkTables;
			if (e.Button != MouseButtons.Left || !linking)
				return false;
			PointF p = ClientToDoc(e.Location);
			dragStart = dragCurrent = p;
			var table = diagram.GetNodeAt(p) as TableNode;
			if (table == null || table.Locked || table.Selected || !table.HitTestCaption(p))
				return false;
			SelectOnClick(table);
			StartNodeDrag(table, Drag.Move, -1);
			return true;
		}

		/// <summary>Called first on a mouse release: a press and release at one place on a table cell is a cell click.</summary>
		private void TableMouseUp(MouseEventArgs e)
		{
			if (e.Button != tableMouseButton || Math.Abs(e.X - tableMouseDown.X) > 3 || Math.Abs(e.Y - tableMouseDown.Y) > 3)
				return;
			PointF p = ClientToDoc(e.Location);
			int column, row;
			if (diagram.GetNodeAt(p) is TableNode table && table.GetCellAt(p, out column, out row))
			{
				table.ClickHeader(p);
				diagram.RaiseCellClicked(table, column, row, p, e.Button);
			}
		}

		/// <summary>With the Rows connection style, a link drawn from or to a table row remembers the row.</summary>
		private void LinkTableRows(DiagramLink link, PointF start, PointF end)
		{
			if (diagram.TableConnectionStyle != TableConnectionStyle.Rows)
				return;
			int column, row;
			if (link.Origin is TableNode origin && origin.GetCellAt(start, out column, out row))
				link.OriginIndex = row;
			if (link.Destination is TableNode destination && destination.GetCellAt(end, out column, out row))
				link.DestinationIndex = row;
		}

		/// <summary>Called on every mouse move: repaints when the node under the mouse changes, for its anchor marks.</summary>
		private void TrackAnchorHover(Point location)
		{
			DiagramNode node = diagram.GetNodeAt(ClientToDoc(location));
			if (node != anchorHoverNode)
			{
				anchorHoverNode = node;
				if (diagram.ShowAnchors == ShowAnchors.Auto)
					Invalidate();
			}
		}

		/// <summary>Draws the anchor marks the diagram's ShowAnchors asks for.</summary>
		private void DrawAnchors(IGraphics graphics)
		{
			float size = 7 / Scale;
			switch (diagram.ShowAnchors)
			{
				case ShowAnchors.Connected:
					foreach (DiagramNode node in diagram.Nodes)
						if (node.Visible)
							node.DrawAnchors(graphics, size, true);
					break;
				case ShowAnchors.Always:
				case ShowAnchors.Selected:
					foreach (DiagramNode node in diagram.Nodes)
						if (node.Visible && (diagram.ShowAnchors == ShowAnchors.Always || node.Selected))
							node.DrawAnchors(graphics, size, false);
					break;
				case ShowAnchors.Auto:
					foreach (DiagramNode node in diagram.Nodes)
					{
						bool linkEnd = drag == Drag.Link && (node == dragNode || node == diagram.GetNodeAt(dragCurrent));
						if (node.Visible && (node.Selected || node == anchorHoverNode || linkEnd))
							node.DrawAnchors(graphics, size, false);
					}
					break;
			}
		}
	}
}
