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

		/// <summary>Draws a selected node's handles at the view's handle size.</summary>
		private void DrawNodeHandles(IGraphics graphics, DiagramNode node)
		{
			node.DrawHandles(graphics, new HandlesVisualStyle { Size = HandleSize }, new RenderOptions());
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
					Cursor = MoveCursor;
				else
					Cursor = LinkingBehavior && node.AllowOutgoingLinks && !node.Locked ? Cursors.Hand : Cursors.Default;
			}
			else
				Cursor = CreatingBehavior ? Cursors.Cross : Cursors.Default;
		}
	}
}
