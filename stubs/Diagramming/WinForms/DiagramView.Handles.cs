// Stand-in for the diagram library's WinForms view: the selection handles of nodes by their HandlesStyle
// and EnabledHandles, and the mouse cursor over items and handles.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		/// <summary>The node whose enabled resize handle lies under the point, and that handle (0-7); null when none.</summary>
		internal DiagramNode HitResizeHandle(PointF p, out int handle)
		{
			var nodes = new List<DiagramNode>();
			foreach (DiagramItem item in diagram.Selection.Items)
				if (item is DiagramNode selected)
					nodes.Add(selected);
			if (ModificationStart == ModificationStart.AutoHandles && diagram.GetNodeAt(p) is DiagramNode hovered && !nodes.Contains(hovered))
				nodes.Add(hovered);
			foreach (DiagramNode node in nodes)
			{
				if (node.Locked)
					continue;
				PointF[] handles = GetHandlePoints(node.Bounds);
				for (int i = 0; i < handles.Length; i++)
				{
					if (node.CanResizeAt(i) && Math.Abs(handles[i].X - p.X) <= HandleSize && Math.Abs(handles[i].Y - p.Y) <= HandleSize)
					{
						handle = i;
						return node;
					}
				}
			}
			handle = -1;
			return null;
		}

		/// <summary>Draws the frame and the handles of a selected node in its HandlesStyle; disabled handles are grey or hidden.</summary>
		private void DrawNodeHandles(IGraphics graphics, DiagramNode node)
		{
			HandlesStyle style = node.HandlesStyle;
			if (style == HandlesStyle.Invisible || style == HandlesStyle.InvisibleMove)
				return;
			RectangleF b = node.Bounds;
			float size = HandleSize;
			Color frameColor = style == HandlesStyle.Blue || style == HandlesStyle.Blue45 ? Color.RoyalBlue : Color.Gray;
			using (var frame = new System.Drawing.Pen(frameColor, 0) { DashStyle = DashStyle.Dash })
			{
				if (style == HandlesStyle.RoundedRectangle)
				{
					float r = Math.Min(Math.Min(b.Width, b.Height) / 4, size * 2);
					RectangleF outer = RectangleF.Inflate(b, size / 2, size / 2);
					using (GraphicsPath path = RoundedRect(outer, r))
						graphics.DrawPath(frame, path);
				}
				else if (style == HandlesStyle.HatchFrame || style == HandlesStyle.HatchHandles ||
					style == HandlesStyle.HatchHandles2 || style == HandlesStyle.HatchHandles3)
				{
					using (var hatch = new HatchBrush(HatchStyle.BackwardDiagonal, Color.Gray, Color.Transparent))
					using (var path = new GraphicsPath(FillMode.Alternate))
					{
						path.AddRectangle(RectangleF.Inflate(b, size / 2, size / 2));
						path.AddRectangle(b);
						graphics.FillPath(hatch, path);
					}
				}
				else
				{
					graphics.DrawRectangle(frame, b.X, b.Y, b.Width, b.Height);
				}
			}
			if (style == HandlesStyle.DashFrame || style == HandlesStyle.HatchFrame || style == HandlesStyle.MoveOnly)
				return;

			PointF[] points = GetHandlePoints(b);
			using (var pen = new System.Drawing.Pen(Color.Black, 0))
			using (var fill = new System.Drawing.SolidBrush(style == HandlesStyle.Blue || style == HandlesStyle.Blue45 ? Color.RoyalBlue : Color.White))
			using (var disabled = new System.Drawing.SolidBrush(Color.LightGray))
			{
				for (int i = 0; i < points.Length; i++)
				{
					bool enabled = node.CanResizeAt(i);
					if (!enabled && !diagram.ShowDisabledHandles)
						continue;
					var r = new RectangleF(points[i].X - size / 2, points[i].Y - size / 2, size, size);
					if (style == HandlesStyle.DiagonalCross)
					{
						graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
						graphics.DrawLine(pen, r.Right, r.Top, r.Left, r.Bottom);
					}
					else if (style == HandlesStyle.RoundedRectangle)
					{
						graphics.FillEllipse(enabled ? fill : disabled, r);
						graphics.DrawEllipse(pen, r);
					}
					else
					{
						graphics.FillRectangle(enabled ? fill : disabled, r);
						graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
					}
				}
			}
		}

		private static GraphicsPath RoundedRect(RectangleF r, float radius)
		{
			var path = new GraphicsPath();
			float d = Math.Max(radius * 2, 0.01f);
			path.AddArc(r.X, r.Y, d, d, 180, 90);
			path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
			path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
			path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}

		/// <summary>Sets the cursor for what lies under the point: a handle, a movable or linkable node, empty space.</summary>
		private void UpdateCursor(PointF p)
		{
			int handle;
			if (Behavior == Behavior.DoNothing)
				Cursor = Cursors.Default;
			else if (Behavior == Behavior.Pan)
				Cursor = Cursors.Hand;
			else if (HitResizeHandle(p, out handle) != null)
				Cursor = handle == 0 || handle == 2 ? Cursors.SizeNWSE : handle == 1 || handle == 3 ? Cursors.SizeNESW
					: handle == 4 || handle == 6 ? Cursors.SizeNS : Cursors.SizeWE;
			else if (diagram.GetItemAt(p, false) is DiagramNode node)
			{
				bool movable = !node.Locked && node.CanMove && (node.Selected || ModificationStart == ModificationStart.AutoHandles);
				if (movable && node.Constraints.MoveDirection == DirectionConstraint.Vertical)
					Cursor = Cursors.SizeNS;
				else if (movable && node.Constraints.MoveDirection == DirectionConstraint.Horizontal)
					Cursor = Cursors.SizeWE;
				else if (movable)
					Cursor = Cursors.SizeAll;
				else
					Cursor = LinkingBehavior && node.AllowOutgoingLinks && !node.Locked ? Cursors.Hand : Cursors.Default;
			}
			else
				Cursor = CreatingBehavior ? Cursors.Cross : Cursors.Default;
		}
	}
}
