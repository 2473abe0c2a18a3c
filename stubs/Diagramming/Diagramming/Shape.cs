// Stand-in for the diagram library's shapes and their element templates, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming
{
	/// <summary>One piece of a shape's outline, in percent of the node's bounds (0 to 100).</summary>
	public abstract class ElementTemplate
	{
		internal abstract void AddToPath(GraphicsPath path, RectangleF rect);

		internal static PointF Map(RectangleF rect, float x, float y)
		{
			return new PointF(rect.X + rect.Width * x / 100, rect.Y + rect.Height * y / 100);
		}
	}

	public class LineTemplate : ElementTemplate
	{
		public LineTemplate(float x1, float y1, float x2, float y2)
		{
			X1 = x1; Y1 = y1; X2 = x2; Y2 = y2;
		}

		public float X1 { get; }
		public float Y1 { get; }
		public float X2 { get; }
		public float Y2 { get; }

		internal override void AddToPath(GraphicsPath path, RectangleF rect)
		{
			path.AddLine(Map(rect, X1, Y1), Map(rect, X2, Y2));
		}
	}

	public class ArcTemplate : ElementTemplate
	{
		public ArcTemplate(float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			X = x; Y = y; Width = width; Height = height; StartAngle = startAngle; SweepAngle = sweepAngle;
		}

		public float X { get; }
		public float Y { get; }
		public float Width { get; }
		public float Height { get; }
		public float StartAngle { get; }
		public float SweepAngle { get; }

		internal override void AddToPath(GraphicsPath path, RectangleF rect)
		{
			PointF p = Map(rect, X, Y);
			float w = rect.Width * Width / 100, h = rect.Height * Height / 100;
			if (w > 0 && h > 0)
				path.AddArc(p.X, p.Y, w, h, StartAngle, SweepAngle);
		}
	}

	public class BezierTemplate : ElementTemplate
	{
		public BezierTemplate(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			points = new[] { x1, y1, x2, y2, x3, y3, x4, y4 };
		}

		private readonly float[] points;

		internal override void AddToPath(GraphicsPath path, RectangleF rect)
		{
			path.AddBezier(Map(rect, points[0], points[1]), Map(rect, points[2], points[3]),
				Map(rect, points[4], points[5]), Map(rect, points[6], points[7]));
		}
	}

	/// <summary>A node shape: a closed outline, lines drawn over it and the area that holds the text.</summary>
	public class Shape
	{
		private static readonly Dictionary<string, Shape> registry = new Dictionary<string, Shape>();

		public Shape(ElementTemplate[] outline, FillMode fillMode, string id)
			: this(outline, null, null, fillMode, id)
		{
		}

		public Shape(ElementTemplate[] outline, ElementTemplate[] decorations, ElementTemplate[] textArea,
			FillMode fillMode, string id)
		{
			Outline = outline ?? new ElementTemplate[0];
			Decorations = decorations ?? new ElementTemplate[0];
			TextArea = textArea;
			FillMode = fillMode;
			Id = id;
			if (id != null)
				registry[id] = this;
		}

		public ElementTemplate[] Outline { get; }
		public ElementTemplate[] Decorations { get; }
		public ElementTemplate[] TextArea { get; }
		public FillMode FillMode { get; }
		public string Id { get; }
		public string DisplayName { get; set; }

		/// <summary>The shape registered under the id, or null.</summary>
		public static Shape FromId(string id)
		{
			Shapes.EnsureRegistered();
			Shape shape;
			return id != null && registry.TryGetValue(id, out shape) ? shape : null;
		}

		internal static ICollection<Shape> All
		{
			get { Shapes.EnsureRegistered(); return registry.Values; }
		}

		/// <summary>The closed outline inside the rectangle.</summary>
		public GraphicsPath CreatePath(RectangleF rect)
		{
			var path = new GraphicsPath(FillMode);
			foreach (ElementTemplate element in Outline)
				element.AddToPath(path, rect);
			path.CloseFigure();
			return path;
		}

		/// <summary>The decoration lines inside the rectangle, or null.</summary>
		public GraphicsPath CreateDecorationPath(RectangleF rect)
		{
			if (Decorations.Length == 0)
				return null;
			var path = new GraphicsPath();
			foreach (ElementTemplate element in Decorations)
			{
				path.StartFigure();
				element.AddToPath(path, rect);
			}
			return path;
		}

		/// <summary>The rectangle that holds the text.</summary>
		public RectangleF GetTextRect(RectangleF rect)
		{
			if (TextArea == null || TextArea.Length == 0)
				return rect;
			using (var path = new GraphicsPath())
			{
				foreach (ElementTemplate element in TextArea)
					element.AddToPath(path, rect);
				return path.GetBounds();
			}
		}
	}

	/// <summary>The stock shapes.</summary>
	public static class Shapes
	{
		/// <summary>
		/// This stub defines only these eight stock shapes, while the library has many more, so
		/// FromId gives null here for the ids of the others.
		/// </summary>
		public static readonly Shape Rectangle = Polygon("Rectangle", 0, 0, 100, 0, 100, 100, 0, 100);
		public static readonly Shape Ellipse = new Shape(
			new ElementTemplate[] { new ArcTemplate(0, 0, 100, 100, 0, 360) }, FillMode.Winding, "Ellipse");
		public static readonly Shape RoundRect = new Shape(new ElementTemplate[]
			{
				new ArcTemplate(0, 0, 20, 20, 180, 90), new LineTemplate(10, 0, 90, 0),
				new ArcTemplate(80, 0, 20, 20, 270, 90), new LineTemplate(100, 10, 100, 90),
				new ArcTemplate(80, 80, 20, 20, 0, 90), new LineTemplate(90, 100, 10, 100),
				new ArcTemplate(0, 80, 20, 20, 90, 90), new LineTemplate(0, 90, 0, 10)
			}, FillMode.Winding, "RoundRect");
		public static readonly Shape Decision = Polygon("Decision", 50, 0, 100, 50, 50, 100, 0, 50);
		public static readonly Shape Circle = new Shape(
			new ElementTemplate[] { new ArcTemplate(0, 0, 100, 100, 0, 360) }, FillMode.Winding, "Circle");
		public static readonly Shape Triangle = Polygon("Triangle", 50, 0, 100, 100, 0, 100);
		public static readonly Shape RevTriangle = Polygon("RevTriangle", 0, 0, 100, 0, 50, 100);
		public static readonly Shape Alternative = new Shape(new ElementTemplate[]
			{
				new ArcTemplate(0, 0, 30, 30, 180, 90), new LineTemplate(15, 0, 85, 0),
				new ArcTemplate(70, 0, 30, 30, 270, 90), new LineTemplate(100, 15, 100, 85),
				new ArcTemplate(70, 70, 30, 30, 0, 90), new LineTemplate(85, 100, 15, 100),
				new ArcTemplate(0, 70, 30, 30, 90, 90), new LineTemplate(0, 85, 0, 15)
			}, FillMode.Winding, "Alternative");
		public static readonly Shape Actor = new Shape(
			new ElementTemplate[] { new ArcTemplate(30, 0, 40, 30, 0, 360) },
			new ElementTemplate[]
			{
				new LineTemplate(50, 30, 50, 65), new LineTemplate(10, 42, 90, 42),
				new LineTemplate(50, 65, 15, 100), new LineTemplate(50, 65, 85, 100)
			},
			null, FillMode.Winding, "Actor");

		internal static void EnsureRegistered()
		{
			// Touching a static field runs the initializers above, which register the stock shapes.
			GC.KeepAlive(Rectangle);
		}

		private static Shape Polygon(string id, params float[] xy)
		{
			var lines = new ElementTemplate[xy.Length / 2];
			for (int i = 0; i < lines.Length; i++)
			{
				int j = (i + 1) % lines.Length;
				lines[i] = new LineTemplate(xy[2 * i], xy[2 * i + 1], xy[2 * j], xy[2 * j + 1]);
			}
			return new Shape(lines, FillMode.Winding, id);
		}
	}
}
