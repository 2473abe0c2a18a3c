// Stand-in for the diagram library's link defaults and link text placement, written from part 014's calls:
// the size of the base shape new links take, text that follows the link's direction, and arrowheads that keep
// the link's direction after a segment of no length.
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>Where a link's text is drawn.</summary>
	public enum LinkTextStyle
	{
		/// <summary>Level, over the middle of the middle segment.</summary>
		Center,
		/// <summary>Along the longest segment, turned to its direction and kept upright.</summary>
		Follow
	}

	public partial class Diagram
	{
		public LinkTextStyle LinkTextStyle { get; set; } = LinkTextStyle.Center;

		/// <summary>The size of the base shape that new links take.</summary>
		public float LinkBaseShapeSize { get; set; } = 5;
	}

	public partial class DiagramLink
	{
		/// <summary>The nearest point before the end (going by step) that differs from it, so an arrowhead after a
		/// segment of no length still points along the link.</summary>
		private static PointF HeadDirectionFrom(PointF[] points, int end, int step)
		{
			for (int i = end + step; i >= 0 && i < points.Length; i += step)
				if (points[i] != points[end])
					return points[i];
			return points[end + step];
		}

		/// <summary>Draws the text along the longest segment when the diagram asks links to follow; false otherwise.</summary>
		private bool DrawFollowingText(IGraphics graphics, PointF[] points)
		{
			if (Parent == null || Parent.LinkTextStyle != LinkTextStyle.Follow)
				return false;
			int longest = 0;
			for (int i = 1; i + 1 < points.Length; i++)
				if (Geometry.Distance(points[i], points[i + 1]) > Geometry.Distance(points[longest], points[longest + 1]))
					longest = i;
			PointF a = points[longest], b = points[longest + 1];
			float angle = (float)(Math.Atan2(b.Y - a.Y, b.X - a.X) * 180 / Math.PI);
			if (angle > 90)
				angle -= 180;
			else if (angle <= -90)
				angle += 180;
			var state = graphics.Save();
			graphics.TranslateTransform((a.X + b.X) / 2, (a.Y + b.Y) / 2);
			graphics.RotateTransform(angle);
			using (var brush = new System.Drawing.SolidBrush(TextColor))
			using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far })
				graphics.DrawString(Text, EffectiveFont, brush, PointF.Empty, format);
			graphics.Restore(state);
			return true;
		}
	}
}
