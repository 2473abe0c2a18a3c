// Stand-in for the diagram library's WinForms view: the mouse work of the default behaviours.
using System;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		private enum Drag { None, Move, Resize, Create, Link, LinkPoint, Pan }

		private Drag drag;
		private PointF dragStart, dragCurrent;
		private DiagramNode dragNode;
		private RectangleF dragOriginalBounds;
		private int dragHandle;
		private DiagramLink dragLink;
		private Point panStart, panScroll;

		// Where and with which button the last press happened, for telling clicks from drags.
		private Point pressLocation;
		private MouseButtons pressButton;
		private bool pressDragged;

		/// <summary>How a press in the view starts work, by the Behavior and ModificationStart.</summary>
		public ModificationStart ModificationStart { get; set; } = ModificationStart.SelectedOnly;

		/// <summary>Whether a link drawn with the mouse is selected after it is made; likewise nodes.</summary>
		private bool LinkingBehavior => Behavior == Behavior.LinkShapes || Behavior == Behavior.DrawLinks ||
			Behavior == Behavior.Link || Behavior == Behavior.LinkTables;

		private bool CreatingBehavior => Behavior == Behavior.LinkShapes || Behavior == Behavior.DrawShapes ||
			Behavior == Behavior.DrawTables || Behavior == Behavior.LinkTables;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A press that reaches the view lies outside any edit control: it accepts the edit.
			EndEdit(true);
			Focus();
			if (TableMouseDown(e))
				return;
			pressLocation = e.Location;
			pressButton = e.Button;
			pressDragged = false;
			if (CustomBehavior != null)
			{
				Capture = e.Button == MouseButtons.Left;
				CustomBehavior.OnMouseDown(ClientToDoc(e.Location), e.Button);
				return;
			}
			if (e.Button != MouseButtons.Left || Behavior == Behavior.DoNothing)
				return;
			PointF p = ClientToDoc(e.Location);
			dragStart = dragCurrent = p;
			drag = Drag.None;
			if (Behavior == Behavior.Pan)
			{
				drag = Drag.Pan;
				panStart = e.Location;
				panScroll = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
				Capture = true;
				return;
			}

			// A handle of a selected node resizes it (of any node under the mouse with AutoHandles).
			int handle;
			DiagramNode handleNode = HitResizeHandle(p, out handle);
			if (handleNode != null)
			{
				if (!handleNode.Selected)
					diagram.Selection.Change(handleNode);
				StartNodeDrag(handleNode, Drag.Resize, handle);
				return;
			}

			// A point of a selected link moves that point.
			foreach (DiagramItem item in diagram.Selection.Items)
			{
				if (item is DiagramLink selectedLink && !selectedLink.Locked)
				{
					for (int i = 0; i < selectedLink.ControlPoints.Count; i++)
					{
						PointF cp = selectedLink.ControlPoints[i];
						if (Math.Abs(cp.X - p.X) <= HandleSize && Math.Abs(cp.Y - p.Y) <= HandleSize)
						{
							dragLink = selectedLink;
							dragHandle = i;
							drag = Drag.LinkPoint;
							Capture = true;
							return;
						}
					}
				}
			}

			// Locked items take no part in a drag: it starts on what lies under them, or on empty space.
			DiagramItem hit = diagram.GetItemAt(p, true);
			if (hit is DiagramNode node)
			{
				if (ComponentMouseDown(node, p))
					return;
				// With AutoHandles an unselected node moves at once, but a linking behaviour keeps its inside
				// for drawing links and moves it by its frame.
				bool moveNow = node.Selected || (ModificationStart == ModificationStart.AutoHandles && node.CanMove &&
					(!LinkingBehavior || OnFrame(node.Bounds, p)));
				bool linking = !moveNow && !node.Locked && LinkingBehavior;
				if (linking && node.AllowOutgoingLinks)
				{
					dragNode = node;
					drag = Drag.Link;
					Capture = true;
					return;
				}
				SelectOnClick(node);
				if (!node.Locked && node.CanMove && Behavior != Behavior.DoNothing)
					StartNodeDrag(node, Drag.Move, -1);
			}
			else if (hit is DiagramLink link)
			{
				SelectOnClick(link);
			}
			else
			{
				diagram.Selection.Clear();
				if (CreatingBehavior)
				{
					drag = Drag.Create;
					Capture = true;
				}
			}
		}

		/// <summary>Whether the point lies within a handle's size of the rectangle's edge.</summary>
		private bool OnFrame(RectangleF bounds, PointF p)
		{
			RectangleF inner = RectangleF.Inflate(bounds, -HandleSize, -HandleSize);
			return bounds.Contains(p) && !inner.Contains(p);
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
			TrackAnchorHover(e.Location);
			if (Math.Abs(e.X - pressLocation.X) > SystemInformation.DragSize.Width / 2 ||
				Math.Abs(e.Y - pressLocation.Y) > SystemInformation.DragSize.Height / 2)
				pressDragged = true;
			if (CustomBehavior != null)
			{
				CustomBehavior.OnMouseMove(ClientToDoc(e.Location), e.Button);
				return;
			}
			if (ComponentMouseMove(ClientToDoc(e.Location)))
				return;
			if (drag == Drag.None)
			{
				if (e.Button == MouseButtons.None)
					UpdateCursor(ClientToDoc(e.Location));
				return;
			}
			dragCurrent = ClientToDoc(e.Location);
			if (drag == Drag.Link)
				DragLinkTo(dragCurrent);
			float dx = dragCurrent.X - dragStart.X, dy = dragCurrent.Y - dragStart.Y;
			if (drag == Drag.Move)
			{
				dragNode.Bounds = dragNode.Constraints.ApplyMove(dragOriginalBounds, dx, dy);
			}
			else if (drag == Drag.Resize)
			{
				dragNode.Bounds = dragNode.Constraints.ApplyResize(dragOriginalBounds, ResizeByHandle(dragOriginalBounds, dragHandle, dx, dy));
			}
			else if (drag == Drag.LinkPoint)
			{
				dragLink.ControlPoints[dragHandle] = dragCurrent;
			}
			else if (drag == Drag.Pan)
			{
				AutoScrollPosition = new Point(panScroll.X - (e.X - panStart.X), panScroll.Y - (e.Y - panStart.Y));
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
			PointF p = ClientToDoc(e.Location);
			if (!pressDragged && e.Button == pressButton && pressButton != MouseButtons.None)
			{
				pressButton = MouseButtons.None;
				diagram.RaiseClicked(diagram.GetItemAt(p, false), p, e.Button);
			}
			if (CustomBehavior != null)
			{
				Capture = false;
				CustomBehavior.OnMouseUp(p, e.Button);
				return;
			}
			if (ComponentMouseUp(p))
				return;
			TableMouseUp(e);
			if (drag == Drag.None)
				return;
			Drag kind = drag;
			drag = Drag.None;
			Capture = false;
			switch (kind)
			{
				case Drag.Move:
				case Drag.Resize:
					if (dragNode.Bounds != dragOriginalBounds)
						diagram.RaiseNodeModified(dragNode);
					break;
				case Drag.LinkPoint:
					dragLink.UpdateFromPoints();
					diagram.RaiseLinkModified(dragLink);
					break;
				case Drag.Create:
					RectangleF r = RectangleF.FromLTRB(Math.Min(dragStart.X, p.X), Math.Min(dragStart.Y, p.Y),
						Math.Max(dragStart.X, p.X), Math.Max(dragStart.Y, p.Y));
					if (r.Width * Scale >= 4 && r.Height * Scale >= 4)
					{
						// DrawTables draws a table, the other behaviours a shape node.
						DiagramNode node = Behavior == Behavior.DrawTables ? new TableNode(diagram) { Bounds = r } : (DiagramNode)new ShapeNode(diagram) { Bounds = r };
						AddCreatedNode(node);
					}
					break;
				case Drag.Link:
					EndLinkDrag();
					// The target is found as the press found the origin (locked nodes skipped); a click draws no link.
					DiagramNode target = diagram.GetItemAt(p, true) as DiagramNode;
					if (target != null && Geometry.Distance(dragStart, p) * Scale > 4)
					{
						if (diagram.LinkAllowed(dragNode, target))
						{
							var link = new DiagramLink(diagram, dragNode, target);
							LinkTableRows(link, dragStart, p);
							if (diagram.ConfirmLinkCreating(link))
							{
								diagram.Links.Add(link);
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
						}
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
			dragLink = null;
			UpdateCursor(p);
			Invalidate();
		}

		/// <summary>Adds a node the user made, if the NodeCreating handlers agree, raises NodeCreated and selects it.</summary>
		internal bool AddCreatedNode(DiagramNode node)
		{
			if (!diagram.ConfirmNodeCreating(node))
				return false;
			diagram.Nodes.Add(node);
			diagram.RaiseNodeCreated(node);
			if (node.Parent == diagram && diagram.Nodes.Contains(node))
				diagram.Selection.Change(node);
			return true;
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			PointF p = ClientToDoc(e.Location);
			DiagramItem item = diagram.GetItemAt(p, false);
			diagram.RaiseDoubleClicked(item, p, e.Button);
			if (item != null && AllowInplaceEdit && e.Button == MouseButtons.Left && !item.Locked && editControl == null)
				StartEdit(item, p);
		}

		/// <summary>Draws the rubber band of a node or link being drawn.</summary>
		private void DrawInteraction(IGraphics graphics)
		{
			CustomBehavior?.DrawInteraction(graphics);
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
				else if (drag == Drag.Move)
				{
					DrawAlignmentGuides(graphics, dragNode);
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Delete && editControl == null)
			{
				foreach (DiagramItem item in diagram.Selection.Items.ToArray())
					diagram.DeleteByUser(item);
			}
		}
	}
}
