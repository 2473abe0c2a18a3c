// Stand-in for the stencil-reading library's master and its reader, written from part 009's calls:
// reads the masters of an XML stencil (a VisioDocument with Masters, each Master with a NameU and
// Shapes whose Geom sections hold MoveTo, LineTo, ArcTo and EllipticalArcTo rows, in inches, y up).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace MindFusion.Vsx
{
	/// <summary>One outline of a master: a polyline (arcs flattened) in the master's inches, y up.</summary>
	public class MasterPath<TColor>
	{
		public PointF[] Points { get; internal set; }
		public bool Closed { get; internal set; }
		public bool Filled { get; internal set; } = true;
		public TColor FillColor { get; internal set; }
		public TColor LineColor { get; internal set; }
	}

	/// <summary>A master of a stencil: its names and its geometry. TImage is the type of its icon.</summary>
	public class Master<TColor, TImage>
	{
		public int Id { get; internal set; }
		public string Name { get; internal set; }
		public string UniversalName { get; internal set; }
		public TImage Icon { get; internal set; }
		public List<MasterPath<TColor>> Paths { get; } = new List<MasterPath<TColor>>();

		/// <summary>The extent of the geometry, in inches with y up.</summary>
		public RectangleF Extent
		{
			get
			{
				var points = Paths.SelectMany(p => p.Points).ToList();
				if (points.Count == 0)
					return RectangleF.Empty;
				float l = points.Min(p => p.X), r = points.Max(p => p.X);
				float b = points.Min(p => p.Y), t = points.Max(p => p.Y);
				return RectangleF.FromLTRB(l, b, r, t);
			}
		}
	}

	/// <summary>Reads the masters of an XML stencil document; colours are made by the given function.</summary>
	public static class StencilReader
	{
		private const int ArcSegments = 16;

		/// <summary>The masters of the document; throws FormatException when it is not a stencil.</summary>
		public static List<Master<TColor, TImage>> ReadMasters<TColor, TImage>(XmlDocument document, Func<string, TColor> color)
		{
			XmlElement root = document.DocumentElement;
			if (root == null || root.LocalName != "VisioDocument")
				throw new FormatException("The root element is not VisioDocument.");
			XmlElement masters = Child(root, "Masters");
			if (masters == null)
				throw new FormatException("The document has no Masters.");
			var result = new List<Master<TColor, TImage>>();
			foreach (XmlElement element in Children(masters, "Master"))
			{
				var master = new Master<TColor, TImage>
				{
					Id = (int)Number(element.GetAttribute("ID"), 0),
					Name = element.GetAttribute("Name"),
					UniversalName = element.GetAttribute("NameU")
				};
				if (string.IsNullOrEmpty(master.UniversalName))
					master.UniversalName = master.Name;
				XmlElement shapes = Child(element, "Shapes");
				if (shapes != null)
					ReadShapes(shapes, new PointF(0, 0), master, color);
				result.Add(master);
			}
			return result;
		}

		/// <summary>Reads the shapes (and group members) placed at the offset.</summary>
		private static void ReadShapes<TColor, TImage>(XmlElement shapes, PointF offset, Master<TColor, TImage> master, Func<string, TColor> color)
		{
			foreach (XmlElement shape in Children(shapes, "Shape"))
			{
				// The shape's local origin is its pin minus its local pin.
				XmlElement xform = Child(shape, "XForm");
				PointF origin = new PointF(offset.X + Cell(xform, "PinX") - Cell(xform, "LocPinX"),
					offset.Y + Cell(xform, "PinY") - Cell(xform, "LocPinY"));
				string fill = Text(Child(shape, "Fill"), "FillForegnd") ?? "#FFFFFF";
				string line = Text(Child(shape, "Line"), "LineColor") ?? "#000000";
				foreach (XmlElement geom in Children(shape, "Geom"))
				{
					bool noFill = Cell(geom, "NoFill") != 0;
					List<PointF> current = null;
					foreach (XmlElement row in geom.ChildNodes.OfType<XmlElement>())
					{
						float x = origin.X + Cell(row, "X"), y = origin.Y + Cell(row, "Y");
						switch (row.LocalName)
						{
							case "MoveTo":
								AddPath(master, current, noFill, fill, line, color);
								current = new List<PointF> { new PointF(x, y) };
								break;
							case "LineTo":
								if (current == null)
									throw new FormatException("A LineTo row comes before any MoveTo.");
								current.Add(new PointF(x, y));
								break;
							case "ArcTo":
							{
								if (current == null)
									throw new FormatException("An ArcTo row comes before any MoveTo.");
								// A is the bow: the distance from the chord's middle to the arc's, to the
								// right of the direction of travel when positive.
								PointF start = current[current.Count - 1];
								float bow = Cell(row, "A");
								float dx = x - start.X, dy = y - start.Y, length = (float)Math.Sqrt(dx * dx + dy * dy);
								if (Math.Abs(bow) < 1e-6 || length < 1e-6)
								{
									current.Add(new PointF(x, y));
									break;
								}
								var middle = new PointF((start.X + x) / 2 + dy / length * bow, (start.Y + y) / 2 - dx / length * bow);
								AddArc(current, start, middle, new PointF(x, y));
								break;
							}
							case "EllipticalArcTo":
							{
								if (current == null)
									throw new FormatException("An EllipticalArcTo row comes before any MoveTo.");
								// A and B hold a point on the arc; the arc is taken as circular.
								var through = new PointF(origin.X + Cell(row, "A"), origin.Y + Cell(row, "B"));
								AddArc(current, current[current.Count - 1], through, new PointF(x, y));
								break;
							}
						}
					}
					AddPath(master, current, noFill, fill, line, color);
				}
				XmlElement members = Child(shape, "Shapes");
				if (members != null)
					ReadShapes(members, origin, master, color);
			}
		}

		private static void AddPath<TColor, TImage>(Master<TColor, TImage> master, List<PointF> points, bool noFill,
			string fill, string line, Func<string, TColor> color)
		{
			if (points == null || points.Count < 2)
				return;
			PointF first = points[0], last = points[points.Count - 1];
			master.Paths.Add(new MasterPath<TColor>
			{
				Points = points.ToArray(),
				Closed = Math.Abs(first.X - last.X) < 1e-4 && Math.Abs(first.Y - last.Y) < 1e-4,
				Filled = !noFill,
				FillColor = color(fill),
				LineColor = color(line)
			});
		}

		/// <summary>Adds the points of the circular arc from start through the middle point to the end.</summary>
		private static void AddArc(List<PointF> points, PointF a, PointF b, PointF c)
		{
			double d = 2 * (a.X * (b.Y - c.Y) + b.X * (c.Y - a.Y) + c.X * (a.Y - b.Y));
			if (Math.Abs(d) < 1e-9)
			{
				points.Add(c);
				return;
			}
			double a2 = a.X * a.X + a.Y * a.Y, b2 = b.X * b.X + b.Y * b.Y, c2 = c.X * c.X + c.Y * c.Y;
			double cx = (a2 * (b.Y - c.Y) + b2 * (c.Y - a.Y) + c2 * (a.Y - b.Y)) / d;
			double cy = (a2 * (c.X - b.X) + b2 * (a.X - c.X) + c2 * (b.X - a.X)) / d;
			double r = Math.Sqrt((a.X - cx) * (a.X - cx) + (a.Y - cy) * (a.Y - cy));
			double start = Math.Atan2(a.Y - cy, a.X - cx), through = Math.Atan2(b.Y - cy, b.X - cx), end = Math.Atan2(c.Y - cy, c.X - cx);
			// Sweep counterclockwise from start to end; if that misses the middle point, go the other way.
			double ccw = Normalize(end - start), toMiddle = Normalize(through - start);
			double sweep = toMiddle <= ccw ? ccw : ccw - 2 * Math.PI;
			for (int i = 1; i <= ArcSegments; i++)
			{
				double angle = start + sweep * i / ArcSegments;
				points.Add(i == ArcSegments ? c : new PointF((float)(cx + r * Math.Cos(angle)), (float)(cy + r * Math.Sin(angle))));
			}
		}

		private static double Normalize(double angle)
		{
			while (angle < 0)
				angle += 2 * Math.PI;
			while (angle >= 2 * Math.PI)
				angle -= 2 * Math.PI;
			return angle;
		}

		private static XmlElement Child(XmlElement parent, string name) =>
			parent?.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == name);

		private static IEnumerable<XmlElement> Children(XmlElement parent, string name) =>
			parent.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == name);

		private static string Text(XmlElement parent, string name) => Child(parent, name)?.InnerText.Trim();

		private static float Cell(XmlElement parent, string name) => (float)Number(Text(parent, name), 0);

		private static double Number(string text, double otherwise)
		{
			double value;
			if (string.IsNullOrEmpty(text))
				return otherwise;
			if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				throw new FormatException("'" + text + "' is not a number.");
			return value;
		}
	}
}
