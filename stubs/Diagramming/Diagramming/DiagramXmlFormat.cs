// Stand-in for the diagram library's XML format, written from the parts' calls. The one format of
// every save and load:
//   <Diagram Version="1" MeasureUnit="Millimeter">
//     <Bounds X=".." Y=".." Width=".." Height=".."/>  <BackBrush .../>
//     <Nodes>
//       <Node Class="ShapeNode" Id="0" ZIndex="0" Locked="false" Visible="true" ...>
//         <Bounds .../> <Text>..</Text> <Tag Type="String">start</Tag> <Shape Id="Decision"/>
//         <Brush Type="LinearGradient" Color1="#FFE0E9E9" Color2="#FF616A7F" Angle="90"/>
//         <Pen Color="#FFCE0000" Width="0.6" DashStyle="Solid" CompoundArray="0 0.2 0.8 1"/>
//         <AnchorPattern Name="Decision2In2Out"/> ... then what a custom class's SaveToXml writes
//       </Node>
//     </Nodes>
//     <Links>
//       <Link Class="DiagramLink" Id="3" Origin="0" Destination="1" OriginAnchor="-1" ...>
//         <Points><Point X=".." Y=".."/>..</Points> <HeadShape Name="Triangle"/> ...
//       </Link>
//     </Links>
//   </Diagram>
// Class is a registered class id, the name of a stand-in item class, or "Namespace.Type, Assembly".
// Tag and ItemId hold strings, numbers, booleans, enums, dates, and [Serializable] objects (base64);
// values of other types are not stored.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

namespace MindFusion.Diagramming
{
	internal static partial class DiagramXmlFormat
	{
		private const string Version = "1";
		private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		// ---- writing ----

		public static XmlElement Write(Diagram diagram, XmlDocument document)
		{
			XmlElement root = document.CreateElement("Diagram");
			root.SetAttribute("Version", Version);
			root.SetAttribute("MeasureUnit", diagram.MeasureUnit.GraphicsUnit.ToString());
			WriteRect(Child(root, "Bounds"), diagram.Bounds);
			WriteBrush(root, "BackBrush", diagram.BackBrush);

			var context = new XmlPersistContext(document);
			var ids = new Dictionary<DiagramItem, int>();
			XmlElement nodes = Child(root, "Nodes");
			foreach (DiagramNode node in diagram.Nodes)
				nodes.AppendChild(WriteItem(node, "Node", ids, context));
			XmlElement links = Child(root, "Links");
			foreach (DiagramLink link in diagram.Links)
				links.AppendChild(WriteItem(link, "Link", ids, context));
			WriteGroups(root, diagram, ids);
			return root;
		}

		private static XmlElement WriteItem(DiagramItem item, string name, Dictionary<DiagramItem, int> ids, XmlPersistContext context)
		{
			XmlElement e = context.XmlDocument.CreateElement(name);
			int id = ids.Count;
			ids[item] = id;
			e.SetAttribute("Class", ClassName(item.GetType()));
			e.SetAttribute("Id", Num(id));
			e.SetAttribute("ZIndex", Num(item.ZIndex));
			e.SetAttribute("Locked", Bool(item.Locked));
			e.SetAttribute("Visible", Bool(item.Visible));
			WriteText(e, "Text", item.Text);
			WriteText(e, "ToolTip", item.ToolTip);
			WriteValue(e, "Tag", item.Tag);
			WriteValue(e, "ItemId", item.Id);
			WritePen(e, "Pen", item.Pen);
			WriteBrush(e, "Brush", item.Brush);
			WriteBrush(e, "TextBrush", item.TextBrush);
			WriteBrush(e, "ShadowBrush", item.ShadowBrush);
			WriteFont(e, "Font", item.Font);

			if (item is DiagramNode node)
			{
				e.SetAttribute("Obstacle", Bool(node.Obstacle));
				e.SetAttribute("AllowIncomingLinks", Bool(node.AllowIncomingLinks));
				e.SetAttribute("AllowOutgoingLinks", Bool(node.AllowOutgoingLinks));
				e.SetAttribute("EnabledHandles", node.EnabledHandles.ToString());
				WriteRect(Child(e, "Bounds"), node.Bounds);
				WriteAnchorPattern(e, node.AnchorPattern);
			}
			if (item is ShapeNode shapeNode)
			{
				e.SetAttribute("Transparent", Bool(shapeNode.Transparent));
				e.SetAttribute("ImageAlign", shapeNode.ImageAlign.ToString());
				if (shapeNode.TextFormat != null)
				{
					e.SetAttribute("TextAlignment", shapeNode.TextFormat.Alignment.ToString());
					e.SetAttribute("TextLineAlignment", shapeNode.TextFormat.LineAlignment.ToString());
				}
				if (shapeNode.Shape != null && shapeNode.Shape.Id != null)
					Child(e, "Shape").SetAttribute("Id", shapeNode.Shape.Id);
				if (shapeNode.Image != null)
					WriteImage(e, shapeNode.Image);
			}
			if (item is DiagramLink link)
			{
				if (link.Origin != null && ids.ContainsKey(link.Origin))
					e.SetAttribute("Origin", Num(ids[link.Origin]));
				if (link.Destination != null && ids.ContainsKey(link.Destination))
					e.SetAttribute("Destination", Num(ids[link.Destination]));
				e.SetAttribute("OriginAnchor", Num(link.OriginAnchor));
				e.SetAttribute("DestinationAnchor", Num(link.DestinationAnchor));
				e.SetAttribute("OriginIndex", Num(link.OriginIndex));
				e.SetAttribute("DestinationIndex", Num(link.DestinationIndex));
				e.SetAttribute("LinkShape", link.Shape.ToString());
				e.SetAttribute("SegmentCount", Num(link.SegmentCount));
				e.SetAttribute("HeadShapeSize", Num(link.HeadShapeSize));
				e.SetAttribute("BaseShapeSize", Num(link.BaseShapeSize));
				e.SetAttribute("AutoRoute", Bool(link.AutoRoute));
				XmlElement points = Child(e, "Points");
				foreach (PointF p in link.ControlPoints)
				{
					XmlElement point = Child(points, "Point");
					point.SetAttribute("X", Num(p.X));
					point.SetAttribute("Y", Num(p.Y));
				}
				WriteArrowHead(e, "HeadShape", link.HeadShape);
				WriteArrowHead(e, "BaseShape", link.BaseShape);
				WritePen(e, "HeadPen", link.HeadPen);
			}
			item.SaveToXml(e, context);
			return e;
		}

		/// <summary>The registered id, the stand-in's own class name, or the type with its assembly.</summary>
		private static string ClassName(Type type)
		{
			string id = Diagram.RegisteredId(type);
			if (id != null)
				return id;
			if (type.Assembly == typeof(Diagram).Assembly && type.Namespace == typeof(Diagram).Namespace)
				return type.Name;
			return type.FullName + ", " + type.Assembly.GetName().Name;
		}

		private static XmlElement Child(XmlElement parent, string name)
		{
			XmlElement e = parent.OwnerDocument.CreateElement(name);
			parent.AppendChild(e);
			return e;
		}

		private static void WriteText(XmlElement parent, string name, string text)
		{
			if (!string.IsNullOrEmpty(text))
				Child(parent, name).InnerText = text;
		}

		private static void WriteRect(XmlElement e, RectangleF r)
		{
			e.SetAttribute("X", Num(r.X));
			e.SetAttribute("Y", Num(r.Y));
			e.SetAttribute("Width", Num(r.Width));
			e.SetAttribute("Height", Num(r.Height));
		}

		private static void WriteValue(XmlElement parent, string name, object value)
		{
			if (value == null)
				return;
			Type type = value.GetType();
			string kind, text;
			if (value is string s)
			{
				kind = "String";
				text = s;
			}
			else if (type.IsEnum)
			{
				kind = type.FullName + ", " + type.Assembly.GetName().Name;
				text = value.ToString();
			}
			else if (value is DateTime date)
			{
				kind = type.FullName;
				text = date.ToString("o", Invariant);
			}
			else if (type.IsPrimitive || value is decimal)
			{
				kind = type.FullName;
				text = Convert.ToString(value, Invariant);
			}
			else if (type.IsSerializable)
			{
				kind = "Serialized";
				using (var stream = new MemoryStream())
				{
					new BinaryFormatter().Serialize(stream, value);
					text = Convert.ToBase64String(stream.ToArray());
				}
			}
			else
			{
				return;
			}
			XmlElement e = Child(parent, name);
			e.SetAttribute("Type", kind);
			e.InnerText = text;
		}

		private static void WriteBrush(XmlElement parent, string name, MindFusion.Drawing.Brush brush)
		{
			if (brush == null)
				return;
			XmlElement e = Child(parent, name);
			if (brush is MindFusion.Drawing.LinearGradientBrush gradient)
			{
				e.SetAttribute("Type", "LinearGradient");
				e.SetAttribute("Color1", ColorText(gradient.StartColor));
				e.SetAttribute("Color2", ColorText(gradient.EndColor));
				e.SetAttribute("Angle", Num(gradient.Angle));
				// A blend of fewer than two colours is the getter's empty default: the brush has none.
				ColorBlend blend = gradient.InterpolationColors;
				for (int i = 0; blend.Colors.Length >= 2 && i < blend.Colors.Length && i < blend.Positions.Length; i++)
				{
					XmlElement stop = Child(e, "Stop");
					stop.SetAttribute("Position", Num(blend.Positions[i]));
					stop.SetAttribute("Color", ColorText(blend.Colors[i]));
				}
			}
			else
			{
				// Solid brushes, and other brushes by the colour that stands for them.
				e.SetAttribute("Type", "Solid");
				e.SetAttribute("Color", ColorText(brush.MainColor));
			}
		}

		private static void WritePen(XmlElement parent, string name, MindFusion.Drawing.Pen pen)
		{
			if (pen == null)
				return;
			XmlElement e = Child(parent, name);
			e.SetAttribute("Color", ColorText(pen.Color));
			e.SetAttribute("Width", Num(pen.Width));
			e.SetAttribute("DashStyle", pen.DashStyle.ToString());
			if (pen.CompoundArray != null)
				e.SetAttribute("CompoundArray", string.Join(" ", pen.CompoundArray.Select(v => Num(v))));
		}

		private static void WriteFont(XmlElement parent, string name, Font font)
		{
			if (font == null)
				return;
			XmlElement e = Child(parent, name);
			e.SetAttribute("Family", font.FontFamily.Name);
			e.SetAttribute("Size", Num(font.Size));
			e.SetAttribute("Style", font.Style.ToString());
			e.SetAttribute("Unit", font.Unit.ToString());
		}

		/// <summary>A stock pattern by its name; any other by its id and points.</summary>
		private static void WriteAnchorPattern(XmlElement parent, AnchorPattern pattern)
		{
			if (pattern == null)
				return;
			XmlElement e = Child(parent, "AnchorPattern");
			FieldInfo stock = typeof(AnchorPattern).GetFields(BindingFlags.Public | BindingFlags.Static)
				.FirstOrDefault(f => f.GetValue(null) == pattern);
			if (stock != null)
			{
				e.SetAttribute("Name", stock.Name);
				return;
			}
			if (pattern.Id != null)
				e.SetAttribute("Id", pattern.Id);
			foreach (AnchorPoint point in pattern.Points)
			{
				XmlElement p = Child(e, "AnchorPoint");
				p.SetAttribute("X", Num(point.X));
				p.SetAttribute("Y", Num(point.Y));
				p.SetAttribute("AllowIncoming", Bool(point.AllowIncoming));
				p.SetAttribute("AllowOutgoing", Bool(point.AllowOutgoing));
				p.SetAttribute("Color", ColorText(point.Color));
				p.SetAttribute("MarkStyle", Num(point.MarkStyle));
			}
		}

		private static void WriteArrowHead(XmlElement parent, string name, Shape shape)
		{
			if (shape == null)
				return;
			FieldInfo stock = typeof(ArrowHeads).GetFields(BindingFlags.Public | BindingFlags.Static)
				.FirstOrDefault(f => f.GetValue(null) == shape);
			if (stock != null)
				Child(parent, name).SetAttribute("Name", stock.Name);
			else if (shape.Id != null)
				Child(parent, name).SetAttribute("Id", shape.Id);
		}

		private static void WriteImage(XmlElement parent, Image image)
		{
			using (var stream = new MemoryStream())
			{
				image.Save(stream, ImageFormat.Png);
				Child(parent, "Image").InnerText = Convert.ToBase64String(stream.ToArray());
			}
		}

		private static string Num(float value) => value.ToString("R", Invariant);
		private static string Num(int value) => value.ToString(Invariant);
		private static string Bool(bool value) => value ? "true" : "false";
		private static string ColorText(Color c) => "#" + c.ToArgb().ToString("X8", Invariant);

		// ---- reading ----

		/// <summary>Builds every item first and only then replaces the diagram's content, so that a
		/// document that fails to read leaves the diagram unchanged.</summary>
		public static void Read(Diagram diagram, XmlDocument document, bool loadDiagramProperties)
		{
			XmlElement root = document.DocumentElement;
			if (root == null || root.Name != "Diagram")
				throw new FormatException("the root element is not <Diagram>.");

			var context = new XmlPersistContext(document);
			var byId = new Dictionary<string, DiagramItem>();
			var nodes = new List<DiagramNode>();
			foreach (XmlElement e in Children(root["Nodes"], "Node"))
			{
				var node = CreateItem(diagram, e) as DiagramNode;
				if (node == null)
					throw new FormatException("the class '" + e.GetAttribute("Class") + "' is not a node class.");
				ReadItem(node, e, byId, context);
				nodes.Add(node);
			}
			var links = new List<DiagramLink>();
			foreach (XmlElement e in Children(root["Links"], "Link"))
			{
				var link = CreateItem(diagram, e) as DiagramLink;
				if (link == null)
					throw new FormatException("the class '" + e.GetAttribute("Class") + "' is not a link class.");
				ReadItem(link, e, byId, context);
				links.Add(link);
			}

			diagram.ClearAll();
			if (loadDiagramProperties)
			{
				string unit = root.GetAttribute("MeasureUnit");
				MeasureUnit measureUnit = new[] { MeasureUnit.Pixel, MeasureUnit.Point, MeasureUnit.Inch, MeasureUnit.Millimeter, MeasureUnit.Document }
					.FirstOrDefault(u => u.GraphicsUnit.ToString() == unit);
				if (measureUnit != null)
					diagram.MeasureUnit = measureUnit;
				if (root["Bounds"] != null)
					diagram.Bounds = ReadRect(root["Bounds"]);
				if (root["BackBrush"] != null)
					diagram.BackBrush = ReadBrush(root["BackBrush"]);
			}
			foreach (DiagramNode node in nodes)
				diagram.Nodes.Add(node);
			foreach (DiagramLink link in links)
				diagram.Links.Add(link);
			ReadGroups(root, byId);
			diagram.Invalidate();
		}

		private static IEnumerable<XmlElement> Children(XmlElement parent, string name)
		{
			if (parent == null)
				return Enumerable.Empty<XmlElement>();
			return parent.ChildNodes.OfType<XmlElement>().Where(e => e.Name == name).ToList();
		}

		/// <summary>Makes an item of the element's class through its (Diagram) or parameterless constructor.</summary>
		private static DiagramItem CreateItem(Diagram diagram, XmlElement e)
		{
			string name = e.GetAttribute("Class");
			Type type = Diagram.RegisteredClass(name)
				?? typeof(Diagram).Assembly.GetType(typeof(Diagram).Namespace + "." + name)
				?? ResolveType(name);
			if (type == null || !typeof(DiagramItem).IsAssignableFrom(type) || type.IsAbstract)
				throw new FormatException("the item class '" + name + "' is unknown.");
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			ConstructorInfo withDiagram = type.GetConstructor(flags, null, new[] { typeof(Diagram) }, null);
			ConstructorInfo plain = type.GetConstructor(flags, null, Type.EmptyTypes, null);
			if (withDiagram == null && plain == null)
				throw new FormatException("the class '" + name + "' has no (Diagram) or parameterless constructor.");
			DiagramItem item;
			try
			{
				item = (DiagramItem)(withDiagram != null ? withDiagram.Invoke(new object[] { diagram }) : plain.Invoke(null));
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
			item.Parent = diagram;
			return item;
		}

		private static void ReadItem(DiagramItem item, XmlElement e, Dictionary<string, DiagramItem> byId, XmlPersistContext context)
		{
			string id = e.GetAttribute("Id");
			if (id.Length > 0)
				byId[id] = item;
			item.ZIndex = Int(e, "ZIndex", item.ZIndex);
			item.Locked = Flag(e, "Locked", item.Locked);
			item.Visible = Flag(e, "Visible", item.Visible);
			if (e["Text"] != null)
				item.Text = e["Text"].InnerText;
			if (e["ToolTip"] != null)
				item.ToolTip = e["ToolTip"].InnerText;
			if (e["Tag"] != null)
				item.Tag = ReadValue(e["Tag"]);
			if (e["ItemId"] != null)
				item.Id = ReadValue(e["ItemId"]);
			if (e["Pen"] != null)
				item.Pen = ReadPen(e["Pen"]);
			if (e["Brush"] != null)
				item.Brush = ReadBrush(e["Brush"]);
			if (e["TextBrush"] != null)
				item.TextBrush = ReadBrush(e["TextBrush"]);
			if (e["ShadowBrush"] != null)
				item.ShadowBrush = ReadBrush(e["ShadowBrush"]);
			if (e["Font"] != null)
				item.Font = ReadFont(e["Font"]);

			if (item is DiagramNode node)
			{
				node.Obstacle = Flag(e, "Obstacle", node.Obstacle);
				node.AllowIncomingLinks = Flag(e, "AllowIncomingLinks", node.AllowIncomingLinks);
				node.AllowOutgoingLinks = Flag(e, "AllowOutgoingLinks", node.AllowOutgoingLinks);
				node.EnabledHandles = Enum(e, "EnabledHandles", node.EnabledHandles);
				if (e["Bounds"] != null)
					node.SetBounds(ReadRect(e["Bounds"]), false, false);
				if (e["AnchorPattern"] != null)
					node.AnchorPattern = ReadAnchorPattern(e["AnchorPattern"]);
			}
			if (item is ShapeNode shapeNode)
			{
				shapeNode.Transparent = Flag(e, "Transparent", shapeNode.Transparent);
				shapeNode.ImageAlign = Enum(e, "ImageAlign", shapeNode.ImageAlign);
				if (shapeNode.TextFormat != null)
				{
					shapeNode.TextFormat.Alignment = Enum(e, "TextAlignment", shapeNode.TextFormat.Alignment);
					shapeNode.TextFormat.LineAlignment = Enum(e, "TextLineAlignment", shapeNode.TextFormat.LineAlignment);
				}
				if (e["Shape"] != null)
				{
					string shapeId = e["Shape"].GetAttribute("Id");
					shapeNode.Shape = Shape.FromId(shapeId) ?? throw new FormatException("the shape '" + shapeId + "' is unknown.");
				}
				if (e["Image"] != null)
					shapeNode.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(e["Image"].InnerText)));
			}
			if (item is DiagramLink link)
			{
				link.Origin = LinkEnd(e, "Origin", byId);
				link.Destination = LinkEnd(e, "Destination", byId);
				link.OriginAnchor = Int(e, "OriginAnchor", link.OriginAnchor);
				link.DestinationAnchor = Int(e, "DestinationAnchor", link.DestinationAnchor);
				link.OriginIndex = Int(e, "OriginIndex", link.OriginIndex);
				link.DestinationIndex = Int(e, "DestinationIndex", link.DestinationIndex);
				link.Shape = Enum(e, "LinkShape", link.Shape);
				link.SegmentCount = (short)Int(e, "SegmentCount", link.SegmentCount);
				link.HeadShapeSize = Float(e, "HeadShapeSize", link.HeadShapeSize);
				link.BaseShapeSize = Float(e, "BaseShapeSize", link.BaseShapeSize);
				link.AutoRoute = Flag(e, "AutoRoute", link.AutoRoute);
				link.ControlPoints.Clear();
				foreach (XmlElement p in Children(e["Points"], "Point"))
					link.ControlPoints.Add(new PointF(Float(p, "X", 0), Float(p, "Y", 0)));
				if (e["HeadShape"] != null)
					link.HeadShape = ReadArrowHead(e["HeadShape"]);
				if (e["BaseShape"] != null)
					link.BaseShape = ReadArrowHead(e["BaseShape"]);
				if (e["HeadPen"] != null)
					link.HeadPen = ReadPen(e["HeadPen"]);
			}
			item.LoadFromXml(e, context);
		}

		private static DiagramNode LinkEnd(XmlElement e, string name, Dictionary<string, DiagramItem> byId)
		{
			string id = e.GetAttribute(name);
			if (id.Length == 0)
				return null;
			DiagramItem item;
			if (!byId.TryGetValue(id, out item) || !(item is DiagramNode))
				throw new FormatException("the link's " + name.ToLowerInvariant() + " '" + id + "' is not a node.");
			return (DiagramNode)item;
		}

		private static object ReadValue(XmlElement e)
		{
			string kind = e.GetAttribute("Type");
			string text = e.InnerText;
			if (kind == "String")
				return text;
			if (kind == "Serialized")
			{
				using (var stream = new MemoryStream(Convert.FromBase64String(text)))
					return new BinaryFormatter().Deserialize(stream);
			}
			Type type = ResolveType(kind) ?? throw new FormatException("the value type '" + kind + "' is unknown.");
			if (type.IsEnum)
				return System.Enum.Parse(type, text);
			if (type == typeof(DateTime))
				return DateTime.Parse(text, Invariant, DateTimeStyles.RoundtripKind);
			return Convert.ChangeType(text, type, Invariant);
		}

		/// <summary>A type by its name, looked up in the loaded assemblies when not found by name.</summary>
		private static Type ResolveType(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			Type type = Type.GetType(name, false);
			if (type != null)
				return type;
			string fullName = name.Split(',')[0].Trim();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(fullName, false);
				if (type != null)
					return type;
			}
			return null;
		}

		private static MindFusion.Drawing.Brush ReadBrush(XmlElement e)
		{
			switch (e.GetAttribute("Type"))
			{
				case "Solid":
					return new MindFusion.Drawing.SolidBrush(ReadColor(e, "Color"));
				case "LinearGradient":
					var brush = new MindFusion.Drawing.LinearGradientBrush(ReadColor(e, "Color1"), ReadColor(e, "Color2"), Float(e, "Angle", 0));
					List<XmlElement> stops = Children(e, "Stop").ToList();
					if (stops.Count > 0)
						brush.InterpolationColors = new ColorBlend
						{
							Positions = stops.Select(s => Float(s, "Position", 0)).ToArray(),
							Colors = stops.Select(s => ReadColor(s, "Color")).ToArray()
						};
					return brush;
				default:
					throw new FormatException("the brush type '" + e.GetAttribute("Type") + "' is unknown.");
			}
		}

		private static MindFusion.Drawing.Pen ReadPen(XmlElement e)
		{
			var pen = new MindFusion.Drawing.Pen(ReadColor(e, "Color"), Float(e, "Width", 0));
			pen.DashStyle = Enum(e, "DashStyle", DashStyle.Solid);
			string compound = e.GetAttribute("CompoundArray");
			if (compound.Length > 0)
				pen.CompoundArray = compound.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(v => float.Parse(v, Invariant)).ToArray();
			return pen;
		}

		private static Font ReadFont(XmlElement e)
		{
			return new Font(e.GetAttribute("Family"), Float(e, "Size", 10), Enum(e, "Style", FontStyle.Regular),
				Enum(e, "Unit", GraphicsUnit.Point));
		}

		private static AnchorPattern ReadAnchorPattern(XmlElement e)
		{
			string name = e.GetAttribute("Name");
			if (name.Length > 0)
			{
				FieldInfo stock = typeof(AnchorPattern).GetField(name, BindingFlags.Public | BindingFlags.Static);
				return stock?.GetValue(null) as AnchorPattern ?? throw new FormatException("the anchor pattern '" + name + "' is unknown.");
			}
			AnchorPoint[] points = Children(e, "AnchorPoint").Select(p => new AnchorPoint(Float(p, "X", 0), Float(p, "Y", 0),
				Flag(p, "AllowIncoming", true), Flag(p, "AllowOutgoing", true), ReadColor(p, "Color"), Int(p, "MarkStyle", 0))).ToArray();
			string id = e.GetAttribute("Id");
			return id.Length > 0 ? new AnchorPattern(points, id) : new AnchorPattern(points);
		}

		private static Shape ReadArrowHead(XmlElement e)
		{
			string name = e.GetAttribute("Name");
			if (name.Length > 0)
				return typeof(ArrowHeads).GetField(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as Shape
					?? throw new FormatException("the arrowhead '" + name + "' is unknown.");
			return Shape.FromId(e.GetAttribute("Id"));
		}

		private static RectangleF ReadRect(XmlElement e)
		{
			return new RectangleF(Float(e, "X", 0), Float(e, "Y", 0), Float(e, "Width", 0), Float(e, "Height", 0));
		}

		private static Color ReadColor(XmlElement e, string name)
		{
			string text = e.GetAttribute(name);
			return text.Length > 0 ? MindFusion.Drawing.Brush.ParseColor(text) : Color.Black;
		}

		private static float Float(XmlElement e, string name, float otherwise)
		{
			string text = e.GetAttribute(name);
			return text.Length > 0 ? float.Parse(text, Invariant) : otherwise;
		}

		private static int Int(XmlElement e, string name, int otherwise)
		{
			string text = e.GetAttribute(name);
			return text.Length > 0 ? int.Parse(text, Invariant) : otherwise;
		}

		private static bool Flag(XmlElement e, string name, bool otherwise)
		{
			string text = e.GetAttribute(name);
			return text.Length > 0 ? XmlConvert.ToBoolean(text) : otherwise;
		}

		private static T Enum<T>(XmlElement e, string name, T otherwise) where T : struct
		{
			string text = e.GetAttribute(name);
			return text.Length > 0 ? (T)System.Enum.Parse(typeof(T), text) : otherwise;
		}
	}
}
