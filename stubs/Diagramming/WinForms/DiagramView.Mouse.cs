// Stand-in for the diagram library's WinForms view: the mouse work of the default behaviours.
using System;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		private enum Drag { None, Move, Resize, Create, Link }

		private Drag drag;
		private PointF dragStart, dragCurrent;
		private DiagramNode dragNode;
		private RectangleF dragOriginalBounds;
		private int dragHandle;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (e.Button != MouseButtons.Left || Behavior == Behavior.DoNothing)
				return;
			PointF p = ClientToDoc(e.Location);
			dragStart = dragCurrent = p;
			drag = Drag.None;

			// A handle of a selected node resizes it.
			foreach (DiagramItem item in diagram.Selection.Items)
			{
				if (item is DiagramNode selected && !selected.Locked)
				{
					PointF[] handles = GetHandlePoints(selected.Bounds);
					for (int i = 0; i < handles.Length; i++)
					{
						if (Math.Abs(handles[i].X - p.X) <= HandleSize && Math.Abs(handles[i].Y - p.Y) <= HandleSize)
						{
							StartNodeDrag(selected, Drag.Resize, i);
							return;
						}
					}
				}
			}

			DiagramItem hit = diagram.GetItemAt(p, false);
			if (hit is DiagramNode node)
			{
				bool linking = !node.Selected && !node.Locked && (Behavior == Behavior.LinkShapes ||
					Behavior == Behavior.DrawLinks || Behavior == Behavior.Link || Behavior == Behavior.LinkTables);
				if (linking && node.AllowOutgoingLinks)
				{
					dragNode = node;
					drag = Drag.Link;
					Capture = true;
					return;
				}
				SelectOnClick(node);
				if (!node.Locked)
					StartNodeDrag(node, Drag.Move, -1);
			}
			else if (hit is DiagramLink link)
			{
				SelectOnClick(link);
			}
			else
			{
				diagram.Selection.Clear();
				if (Behavior == Behavior.LinkShapes || Behavior == Behavior.DrawShapes)
				{
					drag = Drag.Create;
					Capture = true;
				}
			}
		}

		private void SelectOnClick(DiagramItem item)
		{
			if ((ModifierKeys & Keys.Control) != 0)
				item.Selected = !item.Selected;
			else if (!item.Selected)
				diagram.Selection.Change(item);
		}

		private void StartNodeDrag(DiagramNode node, Drag kind, int handle)
		{
			dragNode = node;
			dragOriginalBounds = node.Bounds;
			dragHandle = handle;
			drag = kind;
			Capture = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (drag == Drag.None)
				return;
			dragCurrent = ClientToDoc(e.Location);
			if (drag == Drag.Link)
				DragLinkTo(dragCurrent);
			float dx = dragCurrent.X - dragStart.X, dy = dragCurrent.Y - dragStart.Y;
			if (drag == Drag.Move)
			{
				dragNode.Bounds = new RectangleF(dragOriginalBounds.X + dx, dragOriginalBounds.Y + dy,
					dragOriginalBounds.Width, dragOriginalBounds.Height);
			}
			else if (drag == Drag.Resize)
			{
				dragNode.Bounds = ResizeByHandle(dragOriginalBounds, dragHandle, dx, dy);
			}
			Invalidate();
		}

		/// <summary>The rectangle after dragging the handle by (dx, dy); handles 0-3 are corners, 4-7 edge middles.</summary>
		internal static RectangleF ResizeByHandle(RectangleF b, int handle, float dx, float dy)
		{
			float l = b.Left, t = b.Top, r = b.Right, btm = b.Bottom;
			switch (handle)
			{
				case 0: l += dx; t += dy; break;
				case 1: r += dx; t += dy; break;
				case 2: r += dx; btm += dy; break;
				case 3: l += dx; btm += dy; break;
				case 4: t += dy; break;
				case 5: r += dx; break;
				case 6: btm += dy; break;
				case 7: l += dx; break;
			}
			return RectangleF.FromLTRB(Math.Min(l, r), Math.Min(t, btm), Math.Max(l, r), Math.Max(t, btm));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (drag == Drag.None)
				return;
			Drag kind = drag;
			drag = Drag.None;
			Capture = false;
			PointF p = ClientToDoc(e.Location);
			switch (kind)
			{
				case Drag.Move:
				case Drag.Resize:
					if (dragNode.Bounds != dragOriginalBounds)
						diagram.RaiseNodeModified(dragNode);
					break;
				case Drag.Create:
					RectangleF r = RectangleF.FromLTRB(Math.Min(dragStart.X, p.X), Math.Min(dragStart.Y, p.Y),
						Math.Max(dragStart.X, p.X), Math.Max(dragStart.Y, p.Y));
					if (r.Width * Scale >= 4 && r.Height * Scale >= 4 && diagram.ValidateNodeCreating(new ShapeNode(diagram) { Bounds = r }))
					{
						ShapeNode node = diagram.Factory.CreateShapeNode(r);
						diagram.RaiseNodeCreated(node);
						diagram.Selection.Change(node);
					}
					break;
				case Drag.Link:
					EndLinkDrag();
					DiagramNode target = diagram.GetNodeAt(p);
					if (target != null && target.AllowIncomingLinks && (target != dragNode || Geometry.Distance(dragStart, p) * Scale > 4) &&
						diagram.AllowsLink(dragNode, target))
					{
						DiagramLink link = diagram.Factory.CreateDiagramLink(dragNode, target);
						if (!diagram.SnapLinkToAnchors(link, dragStart, p))
						{
							diagram.Links.Remove(link);
							break;
						}
						RouteDrawnLink(link);
						diagram.RaiseLinkCreated(link);
						if (diagram.SelectAfterCreate)
							diagram.Selection.Change(link);
					}
					else if (Geometry.Distance(dragStart, p) * Scale <= 4)
					{
						// A click without a drag selects the node; with Ctrl it joins the selection.
						SelectOnClick(dragNode);
					}
					else
						EndLinkAway(dragNode, p);
					break;
			}
			dragNode = null;
			Invalidate();
		}

		/// <summary>Draws the rubber band of a node or link being drawn.</summary>
		private void DrawInteraction(IGraphics graphics)
		{
			using (var pen = new System.Drawing.Pen(Color.Gray, 0) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
			{
				if (drag == Drag.Create)
				{
					RectangleF r = RectangleF.FromLTRB(Math.Min(dragStart.X, dragCurrent.X), Math.Min(dragStart.Y, dragCurrent.Y),
						Math.Max(dragStart.X, dragCurrent.X), Math.Max(dragStart.Y, dragCurrent.Y));
					graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
				}
				else if (drag == Drag.Link)
				{
					DrawLinkPreview(graphics, pen);
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Delete)
			{
				foreach (DiagramItem item in diagram.Selection.Items.ToArray())
					if (!item.Locked)
						diagram.Remove(item);
			}
		}
	}
}
