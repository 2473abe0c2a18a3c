// Stand-in piece of the diagram library's XML persistence written for part 025, the least that its
// saved charts need (the save/load owner's full format replaces it): registered node classes, node
// geometry and the fields the classes write themselves, and links with their anchor points.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		private static readonly Dictionary<string, Type> itemClasses = new Dictionary<string, Type>();
		private static readonly Dictionary<Type, string> itemClassNames = new Dictionary<Type, string>();

		/// <summary>Lets nodes of the type be saved and loaded under the given name.</summary>
		public static void RegisterItemClass(Type itemClass, string className, int classVersion)
		{
			itemClasses[className] = itemClass;
			itemClassNames[itemClass] = className;
		}

		public void SaveToXml(string fileName)
		{
			SaveToXml().Save(fileName);
		}

		public void LoadFromXml(string fileName)
		{
			var document = new XmlDocument();
			document.Load(fileName);
			LoadFromXml(document);
		}

		public XmlDocument SaveToXml()
		{
			var document = new XmlDocument();
			XmlElement root = document.CreateElement("Diagram");
			root.SetAttribute("Version", "1");
			document.AppendChild(root);
			var context = new XmlPersistContext(document);
			var ids = new Dictionary<DiagramNode, int>();

			XmlElement nodes = document.CreateElement("Nodes");
			root.AppendChild(nodes);
			foreach (DiagramNode node in Nodes)
			{
				ids[node] = ids.Count;
				XmlElement element = document.CreateElement("Node");
				element.SetAttribute("Id", ids[node].ToString(CultureInfo.InvariantCulture));
				element.SetAttribute("Class", itemClassNames.TryGetValue(node.GetType(), out string name) ? name : node.GetType().FullName);
				element.SetAttribute("Bounds", string.Join(",", new[] { node.Bounds.X, node.Bounds.Y, node.Bounds.Width, node.Bounds.Height }
					.Select(v => v.ToString("R", CultureInfo.InvariantCulture))));
				element.SetAttribute("Visible", node.Visible ? "true" : "false");
				element.SetAttribute("Locked", node.Locked ? "true" : "false");
				node.SaveToXml(element, context);
				nodes.AppendChild(element);
			}

			XmlElement links = document.CreateElement("Links");
			root.AppendChild(links);
			foreach (DiagramLink link in Links)
			{
				XmlElement element = document.CreateElement("Link");
				element.SetAttribute("Origin", ids[link.Origin].ToString(CultureInfo.InvariantCulture));
				element.SetAttribute("Destination", ids[link.Destination].ToString(CultureInfo.InvariantCulture));
				element.SetAttribute("OriginAnchor", link.OriginAnchor.ToString(CultureInfo.InvariantCulture));
				element.SetAttribute("DestinationAnchor", link.DestinationAnchor.ToString(CultureInfo.InvariantCulture));
				link.SaveToXml(element, context);
				links.AppendChild(element);
			}
			return document;
		}

		/// <summary>Replaces the diagram's items with those of the document.</summary>
		public void LoadFromXml(XmlDocument document)
		{
			XmlElement root = document.DocumentElement;
			if (root == null || root.Name != "Diagram")
				throw new XmlException("Not a saved diagram.");
			var context = new XmlPersistContext(document);
			ClearAll();
			FocusedComponent = null;

			var nodes = new Dictionary<string, DiagramNode>();
			foreach (XmlElement element in root["Nodes"].ChildNodes.OfType<XmlElement>())
			{
				string className = element.GetAttribute("Class");
				Type type = itemClasses.TryGetValue(className, out Type registered) ? registered
					: AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
				if (type == null)
					throw new XmlException("Unknown node class '" + className + "'.");
				var node = (DiagramNode)Activator.CreateInstance(type, this);
				float[] b = element.GetAttribute("Bounds").Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				node.Bounds = new System.Drawing.RectangleF(b[0], b[1], b[2], b[3]);
				node.Visible = XmlConvert.ToBoolean(element.GetAttribute("Visible"));
				node.Locked = XmlConvert.ToBoolean(element.GetAttribute("Locked"));
				node.LoadFromXml(element, context);
				nodes[element.GetAttribute("Id")] = node;
				Nodes.Add(node);
			}

			foreach (XmlElement element in root["Links"].ChildNodes.OfType<XmlElement>())
			{
				var link = new DiagramLink(this, nodes[element.GetAttribute("Origin")], nodes[element.GetAttribute("Destination")]);
				link.OriginAnchor = int.Parse(element.GetAttribute("OriginAnchor"), CultureInfo.InvariantCulture);
				link.DestinationAnchor = int.Parse(element.GetAttribute("DestinationAnchor"), CultureInfo.InvariantCulture);
				link.UpdateFromNodes();
				link.LoadFromXml(element, context);
				Links.Add(link);
			}
			Invalidate();
		}
	}
}
