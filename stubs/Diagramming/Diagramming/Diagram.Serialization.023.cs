// Stand-in for the diagram library's saving and loading of diagram files, written from part 023's calls
// (minimum for that part: shape nodes with geometry, text, tag, image and anchor pattern, and the links
// between them; the owner of persistence writes the full format).
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		/// <summary>Writes the diagram's nodes and links to an XML file.</summary>
		public void SaveToFile(string fileName, bool clearDirty)
		{
			var doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Diagram");
			doc.AppendChild(root);
			XmlElement nodes = Child(root, "Nodes");
			foreach (DiagramNode item in Nodes)
			{
				if (!(item is ShapeNode node))
					continue;
				XmlElement e = Child(nodes, "Node");
				e.SetAttribute("Bounds", Floats(node.Bounds.X, node.Bounds.Y, node.Bounds.Width, node.Bounds.Height));
				e.SetAttribute("Transparent", node.Transparent ? "true" : "false");
				e.SetAttribute("EnabledHandles", ((int)node.EnabledHandles).ToString(Invariant));
				e.SetAttribute("ImageAlign", node.ImageAlign.ToString());
				e.SetAttribute("TextAlignment", node.TextFormat.Alignment.ToString());
				e.SetAttribute("LineAlignment", node.TextFormat.LineAlignment.ToString());
				if (node.Shape?.Id != null)
					e.SetAttribute("Shape", node.Shape.Id);
				Child(e, "Text").InnerText = node.Text ?? "";
				if (node.Tag is int || node.Tag is string)
				{
					XmlElement tag = Child(e, "Tag");
					tag.SetAttribute("Type", node.Tag is int ? "int" : "string");
					tag.InnerText = Convert.ToString(node.Tag, Invariant);
				}
				if (node.Image != null)
					using (var stream = new MemoryStream())
					{
						new Bitmap(node.Image).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
						Child(e, "Image").InnerText = Convert.ToBase64String(stream.ToArray());
					}
				if (node.AnchorPattern != null)
				{
					XmlElement pattern = Child(e, "AnchorPattern");
					foreach (AnchorPoint a in node.AnchorPattern.Points)
					{
						XmlElement point = Child(pattern, "Point");
						point.SetAttribute("X", a.X.ToString("R", Invariant));
						point.SetAttribute("Y", a.Y.ToString("R", Invariant));
						point.SetAttribute("In", a.AllowIncoming ? "true" : "false");
						point.SetAttribute("Out", a.AllowOutgoing ? "true" : "false");
						point.SetAttribute("Color", a.Color.ToArgb().ToString(Invariant));
						point.SetAttribute("Mark", a.MarkStyle.ToString(Invariant));
					}
				}
			}
			XmlElement links = Child(root, "Links");
			foreach (DiagramLink link in Links)
			{
				if (link.Origin == null || link.Destination == null)
					continue;
				XmlElement e = Child(links, "Link");
				e.SetAttribute("Origin", Nodes.IndexOf(link.Origin).ToString(Invariant));
				e.SetAttribute("Destination", Nodes.IndexOf(link.Destination).ToString(Invariant));
				e.SetAttribute("OriginAnchor", link.OriginAnchor.ToString(Invariant));
				e.SetAttribute("DestinationAnchor", link.DestinationAnchor.ToString(Invariant));
				foreach (PointF p in link.ControlPoints)
					Child(e, "Point").InnerText = Floats(p.X, p.Y);
			}
			doc.Save(fileName);
		}

		/// <summary>Replaces the diagram's items with those of a file written by SaveToFile.</summary>
		public void LoadFromFile(string fileName)
		{
			var doc = new XmlDocument();
			using (FileStream stream = File.OpenRead(fileName))
				doc.Load(stream);
			XmlElement root = doc.DocumentElement;
			if (root == null || root.Name != "Diagram")
				throw new FormatException("The file is not a diagram.");
			ClearAll();
			foreach (XmlElement e in root.SelectNodes("Nodes/Node"))
			{
				float[] b = ParseFloats(e.GetAttribute("Bounds"));
				var node = new ShapeNode(this);
				if (e.HasAttribute("Shape"))
					node.Shape = Shape.FromId(e.GetAttribute("Shape")) ?? node.Shape;
				node.Bounds = new RectangleF(b[0], b[1], b[2], b[3]);
				node.Transparent = e.GetAttribute("Transparent") == "true";
				node.EnabledHandles = (AdjustmentHandles)int.Parse(e.GetAttribute("EnabledHandles"), Invariant);
				if (e.HasAttribute("ImageAlign"))
					node.ImageAlign = (ImageAlign)Enum.Parse(typeof(ImageAlign), e.GetAttribute("ImageAlign"));
				if (e.HasAttribute("TextAlignment"))
				{
					node.TextFormat.Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), e.GetAttribute("TextAlignment"));
					node.TextFormat.LineAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), e.GetAttribute("LineAlignment"));
				}
				node.Text = e["Text"]?.InnerText ?? "";
				XmlElement tag = e["Tag"];
				if (tag != null)
					node.Tag = tag.GetAttribute("Type") == "int" ? (object)int.Parse(tag.InnerText, Invariant) : tag.InnerText;
				if (e["Image"] != null)
					node.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(e["Image"].InnerText)));
				if (e["AnchorPattern"] != null)
				{
					var pattern = new AnchorPattern();
					foreach (XmlElement p in e["AnchorPattern"].SelectNodes("Point"))
						pattern.Points.Add(new AnchorPoint(float.Parse(p.GetAttribute("X"), Invariant), float.Parse(p.GetAttribute("Y"), Invariant),
							p.GetAttribute("In") == "true", p.GetAttribute("Out") == "true",
							Color.FromArgb(int.Parse(p.GetAttribute("Color"), Invariant)), int.Parse(p.GetAttribute("Mark"), Invariant)));
					node.AnchorPattern = pattern;
				}
				Nodes.Add(node);
			}
			foreach (XmlElement e in root.SelectNodes("Links/Link"))
			{
				var link = new DiagramLink(this, Nodes[int.Parse(e.GetAttribute("Origin"), Invariant)],
					Nodes[int.Parse(e.GetAttribute("Destination"), Invariant)]);
				link.OriginAnchor = int.Parse(e.GetAttribute("OriginAnchor"), Invariant);
				link.DestinationAnchor = int.Parse(e.GetAttribute("DestinationAnchor"), Invariant);
				link.ControlPoints.Clear();
				foreach (XmlElement p in e.SelectNodes("Point"))
				{
					float[] xy = ParseFloats(p.InnerText);
					link.ControlPoints.Add(new PointF(xy[0], xy[1]));
				}
				Links.Add(link);
			}
		}

		private static XmlElement Child(XmlElement parent, string name)
		{
			XmlElement e = parent.OwnerDocument.CreateElement(name);
			parent.AppendChild(e);
			return e;
		}

		private static string Floats(params float[] values)
		{
			return string.Join(" ", Array.ConvertAll(values, v => v.ToString("R", Invariant)));
		}

		private static float[] ParseFloats(string text)
		{
			return Array.ConvertAll(text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), s => float.Parse(s, Invariant));
		}
	}
}
