// Stand-in for the diagram library's anchor points and patterns, written from the parts' calls.
using System.Collections.Generic;
using System.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>A point on a node where links may start or end, in percent of the node's bounds.</summary>
	public class AnchorPoint
	{
		public AnchorPoint(float x, float y) : this(x, y, true, true)
		{
		}

		public AnchorPoint(float x, float y, bool allowIncoming, bool allowOutgoing)
			: this(x, y, allowIncoming, allowOutgoing, Color.Black, 0)
		{
		}

		public AnchorPoint(float x, float y, bool allowIncoming, bool allowOutgoing, Color color, int markStyle)
		{
			X = x;
			Y = y;
			AllowIncoming = allowIncoming;
			AllowOutgoing = allowOutgoing;
			Color = color;
			MarkStyle = markStyle;
		}

		public float X { get; set; }
		public float Y { get; set; }
		public bool AllowIncoming { get; set; }
		public bool AllowOutgoing { get; set; }
		public Color Color { get; set; }
		public int MarkStyle { get; set; }
		public object Tag { get; set; }

		/// <summary>A copy with the same position, directions, colour, mark and tag.</summary>
		public object Clone()
		{
			return new AnchorPoint(X, Y, AllowIncoming, AllowOutgoing, Color, MarkStyle) { Tag = Tag };
		}

		/// <summary>The point in diagram coordinates on the given rectangle.</summary>
		public PointF GetPosition(RectangleF bounds)
		{
			return new PointF(bounds.X + bounds.Width * X / 100, bounds.Y + bounds.Height * Y / 100);
		}
	}

	public class AnchorPointCollection : List<AnchorPoint>
	{
	}

	/// <summary>A set of anchor points that nodes share.</summary>
	public class AnchorPattern
	{
		public static readonly AnchorPattern TopInBottomOut = new AnchorPattern(new[]
			{ new AnchorPoint(50, 0, true, false), new AnchorPoint(50, 100, false, true) });
		public static readonly AnchorPattern LeftInRightOut = new AnchorPattern(new[]
			{ new AnchorPoint(0, 50, true, false), new AnchorPoint(100, 50, false, true) });
		public static readonly AnchorPattern Decision2In2Out = new AnchorPattern(new[]
			{
				new AnchorPoint(50, 0, true, false), new AnchorPoint(0, 50, true, false),
				new AnchorPoint(100, 50, false, true), new AnchorPoint(50, 100, false, true)
			});

		public AnchorPattern()
		{
		}

		public AnchorPattern(AnchorPoint[] points)
		{
			Points.AddRange(points);
		}

		public AnchorPattern(AnchorPoint[] points, string id) : this(points)
		{
			Id = id;
		}

		public AnchorPointCollection Points { get; } = new AnchorPointCollection();
		public string Id { get; }
	}
}
