// Stand-in for the diagram library's string save/load and tag lookup, the minimum part 021 needs
// (the full XML format belongs to the save/load owner; this file gives way to it when merged).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

namespace MindFusion.Diagramming
{
	public enum SaveToStringFormat
	{
		Xml, CompressedXml
	}

	public partial class Diagram
	{
		/// <summary>The first node whose tag equals the given one, or null.</summary>
		public DiagramNode FindNode(object tag)
		{
			return Nodes.FirstOrDefault(node => Equals(node.Tag, tag));
		}

		/// <summary>Writes the shape nodes and links with their geometry, texts, pens, brushes, images and tags.</summary>
		public string SaveToString(SaveToStringFormat format, bool indent)
		{
			var doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Diagram");
			doc.AppendChild(root);
			root.SetAttribute("Bounds", Floats(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height));
			XmlElement nodes = Child(root, "Nodes"), links = Child(root, "Links");
			var ids = new Dictionary<DiagramNode, int>();
			foreach (ShapeNode node in Nodes.OfType<ShapeNode>())
			{
				XmlElement e = Child(nodes, "ShapeNode");
				ids[node] = ids.Count;
				RectangleF b = node.Bounds;
				e.SetAttribute("Bounds", Floats(b.X, b.Y, b.Width, b.Height));
				e.SetAttribute("Shape", node.Shape.Id ?? "");
				e.SetAttribute("Text", node.Text ?? "");
				e.SetAttribute("TextAlign", node.TextFormat.Alignment + "," + node.TextFormat.LineAlignment);
				e.SetAttribute("ImageAlign", node.ImageAlign.ToString());
				WriteItem(e, node);
				if (node.Image != null)
				{
					using (var ms = new MemoryStream())
					{
						node.Image.Save(ms, ImageFormat.Png);
						Child(e, "Image").InnerText = Convert.ToBase64String(ms.ToArray());
					}
				}
			}
			foreach (DiagramLink link in Links)
			{
				if (link.Origin == null || link.Destination == null || !ids.ContainsKey(link.Origin) || !ids.ContainsKey(link.Destination))
					continue;
				XmlElement e = Child(links, "DiagramLink");
				e.SetAttribute("Origin", ids[link.Origin].ToString(CultureInfo.InvariantCulture));
				e.SetAttribute("Destination", ids[link.Destination].ToString(CultureInfo.InvariantCulture));
				e.SetAttribute("HeadShape", ArrowHeadName(link.HeadShape));
				e.SetAttribute("Points", Floats(link.ControlPoints.SelectMany(p => new[] { p.X, p.Y }).ToArray()));
				WriteItem(e, link);
			}
			using (var writer = new StringWriter(CultureInfo.InvariantCulture))
			{
				using (var xml = XmlWriter.Create(writer, new XmlWriterSettings { Indent = indent, OmitXmlDeclaration = true }))
					doc.WriteTo(xml);
				return writer.ToString();
			}
		}

		/// <summary>Replaces the diagram's items by those of a string written by SaveToString.</summary>
		public void LoadFromString(string text)
		{
			var doc = new XmlDocument();
			doc.LoadXml(text);
			XmlElement root = doc.DocumentElement;
			if (root == null || root.Name != "Diagram")
				throw new FormatException("Not a diagram.");
			ClearAll();
			float[] bounds = ParseFloats(root.GetAttribute("Bounds"));
			if (bounds.Length == 4)
				Bounds = new RectangleF(bounds[0], bounds[1], bounds[2], bounds[3]);
			var nodes = new List<ShapeNode>();
			foreach (XmlElement e in root["Nodes"].ChildNodes.OfType<XmlElement>())
			{
				float[] b = ParseFloats(e.GetAttribute("Bounds"));
				var node = new ShapeNode(this) { Bounds = new RectangleF(b[0], b[1], b[2], b[3]) };
				node.Shape = Shape.FromId(e.GetAttribute("Shape")) ?? Shapes.Rectangle;
				node.Text = e.GetAttribute("Text");
				string[] align = e.GetAttribute("TextAlign").Split(',');
				node.TextFormat = new StringFormat
				{
					Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), align[0]),
					LineAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), align[1])
				};
				node.ImageAlign = (MindFusion.Drawing.ImageAlign)Enum.Parse(typeof(MindFusion.Drawing.ImageAlign), e.GetAttribute("ImageAlign"));
				ReadItem(e, node);
				if (e["Image"] != null)
					node.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(e["Image"].InnerText)));
				Nodes.Add(node);
				nodes.Add(node);
			}
			foreach (XmlElement e in root["Links"].ChildNodes.OfType<XmlElement>())
			{
				var link = new DiagramLink(this,
					nodes[int.Parse(e.GetAttribute("Origin"), CultureInfo.InvariantCulture)],
					nodes[int.Parse(e.GetAttribute("Destination"), CultureInfo.InvariantCulture)]);
				link.HeadShape = (Shape)typeof(ArrowHeads).GetField(e.GetAttribute("HeadShape")).GetValue(null);
				float[] points = ParseFloats(e.GetAttribute("Points"));
				link.ControlPoints.Clear();
				for (int i = 0; i + 1 < points.Length; i += 2)
					link.ControlPoints.Add(new PointF(points[i], points[i + 1]));
				ReadItem(e, link);
				Links.Add(link);
			}
		}

		private static XmlElement Child(XmlElement parent, string name)
		{
			XmlElement e = parent.OwnerDocument.CreateElement(name);
			parent.AppendChild(e);
			return e;
		}

		private static string Floats(params float[] values) =>
			string.Join(" ", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));

		private static float[] ParseFloats(string text) =>
			text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();

		private static string ArrowHeadName(Shape shape) =>
			typeof(ArrowHeads).GetFields(BindingFlags.Public | BindingFlags.Static)
				.FirstOrDefault(f => f.GetValue(null) == shape)?.Name ?? "None";

		/// <summary>Pen, brush and tag; a tag is kept as a string, an int or a [Serializable] object in binary form.</summary>
		private static void WriteItem(XmlElement e, DiagramItem item)
		{
			if (item.Pen != null)
				e.SetAttribute("Pen", Floats(item.Pen.Width) + " " + item.Pen.Color.ToArgb().ToString(CultureInfo.InvariantCulture));
			if (item.Brush is MindFusion.Drawing.SolidBrush brush)
				e.SetAttribute("Brush", brush.Color.ToArgb().ToString(CultureInfo.InvariantCulture));
			if (item.Tag == null)
				return;
			XmlElement tag = Child(e, "Tag");
			if (item.Tag is string || item.Tag is int)
			{
				tag.SetAttribute("Type", item.Tag is int ? "int" : "string");
				tag.InnerText = Convert.ToString(item.Tag, CultureInfo.InvariantCulture);
				return;
			}
			using (var ms = new MemoryStream())
			{
				new BinaryFormatter().Serialize(ms, item.Tag);
				tag.SetAttribute("Type", "binary");
				tag.InnerText = Convert.ToBase64String(ms.ToArray());
			}
		}

		private static void ReadItem(XmlElement e, DiagramItem item)
		{
			if (e.HasAttribute("Pen"))
			{
				string[] pen = e.GetAttribute("Pen").Split(' ');
				item.Pen = new MindFusion.Drawing.Pen(Color.FromArgb(int.Parse(pen[1], CultureInfo.InvariantCulture)),
					float.Parse(pen[0], CultureInfo.InvariantCulture));
			}
			if (e.HasAttribute("Brush"))
				item.Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(int.Parse(e.GetAttribute("Brush"), CultureInfo.InvariantCulture)));
			XmlElement tag = e["Tag"];
			if (tag == null)
				return;
			switch (tag.GetAttribute("Type"))
			{
				case "int": item.Tag = int.Parse(tag.InnerText, CultureInfo.InvariantCulture); break;
				case "string": item.Tag = tag.InnerText; break;
				default:
					using (var ms = new MemoryStream(Convert.FromBase64String(tag.InnerText)))
						item.Tag = new BinaryFormatter().Deserialize(ms);
					break;
			}
		}
	}
}
