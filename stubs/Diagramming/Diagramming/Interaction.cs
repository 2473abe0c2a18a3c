// Stand-in for the diagram library's interaction types (behaviours, handles, constraints, cursors),
// written from the parts' calls.
using System;
using System.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>What a mouse drag in the view does.</summary>
	public enum Behavior
	{
		LinkShapes, DrawShapes, DrawLinks, Modify, DrawTables, LinkTables, Link, DoNothing, Pan, Custom
	}

	/// <summary>Whether items must be selected before they can be moved or resized.</summary>
	public enum ModificationStart
	{
		SelectedOnly, AutoHandles
	}

	/// <summary>How a node's selection handles look and which of them work.</summary>
	public enum HandlesStyle
	{
		SquareHandles, DashFrame, HatchFrame, Custom, EasyMove, MoveOnly, InvisibleMove, HatchHandles,
		HatchHandles2, HatchHandles3, RoundedRectangle, DiagonalCross, Blue, Blue45, MovingVertices, Invisible
	}

	/// <summary>The adjustment handles of a node: bit i is resize handle i (corners, then edge middles).</summary>
	[Flags]
	public enum AdjustmentHandles
	{
		None = 0,
		ResizeTopLeft = 1, ResizeTopRight = 2, ResizeBottomRight = 4, ResizeBottomLeft = 8,
		ResizeTopCenter = 16, ResizeMiddleRight = 32, ResizeBottomCenter = 64, ResizeMiddleLeft = 128,
		Move = 256, Rotate = 512,
		All = 1023
	}

	public enum DirectionConstraint
	{
		None, Horizontal, Vertical
	}

	/// <summary>The mouse cursor to show for an interaction.</summary>
	public enum CursorHint
	{
		Default, Pointer, Move, SizeNWSE, SizeNESW, SizeNS, SizeWE, Rotate, AllowLink, DisallowLink,
		ArrowCrossed, Hand, Pan, Counter, IBeam
	}

	/// <summary>Limits the user's moving and resizing of a node.</summary>
	public class NodeConstraints
	{
		public DirectionConstraint MoveDirection { get; set; }
		public float MinWidth { get; set; }
		public float MinHeight { get; set; }
		public float MaxWidth { get; set; }
		public float MaxHeight { get; set; }
		public bool KeepInsideDiagram { get; set; }

		/// <summary>The moved rectangle with the direction limit applied.</summary>
		internal RectangleF ApplyMove(RectangleF original, float dx, float dy)
		{
			if (MoveDirection == DirectionConstraint.Vertical)
				dx = 0;
			else if (MoveDirection == DirectionConstraint.Horizontal)
				dy = 0;
			return new RectangleF(original.X + dx, original.Y + dy, original.Width, original.Height);
		}

		/// <summary>The resized rectangle kept within the size limits, its dragged sides giving way.</summary>
		internal RectangleF ApplyResize(RectangleF original, RectangleF resized)
		{
			float w = Clamp(resized.Width, MinWidth, MaxWidth), h = Clamp(resized.Height, MinHeight, MaxHeight);
			float x = resized.X == original.X ? resized.X : resized.Right - w;
			float y = resized.Y == original.Y ? resized.Y : resized.Bottom - h;
			return new RectangleF(x, y, w, h);
		}

		private static float Clamp(float value, float min, float max)
		{
			if (max > 0)
				value = Math.Min(value, max);
			return Math.Max(value, min);
		}
	}

	/// <summary>An object whose text the view can edit in place (a node, a link, a table cell).</summary>
	public interface InplaceEditable
	{
		RectangleF GetEditRect(DiagramItem item, PointF mousePosition);
		string GetTextToEdit();
		void SetEditedText(string newText);
	}
}
