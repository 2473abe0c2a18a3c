// Stand-in for the diagram library's saving and loading of groups, written from part 014's calls: which
// nodes are attached to which master, at which corner (their offsets follow from the saved bounds).
//   <Groups> <Group Master="0"> <Attached Node="1" Corner="0"/>.. </Group>.. </Groups>
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace MindFusion.Diagramming
{
	internal static partial class DiagramXmlFormat
	{
		private static void WriteGroups(XmlElement root, Diagram diagram, Dictionary<DiagramItem, int> ids)
		{
			XmlElement groups = Child(root, "Groups");
			foreach (DiagramNode master in diagram.Nodes)
			{
				Group group = master.SubordinateGroup;
				if (group == null || group.AttachedNodes.Count == 0)
					continue;
				XmlElement e = Child(groups, "Group");
				e.SetAttribute("Master", Num(ids[master]));
				foreach (DiagramNode node in group.AttachedNodes)
				{
					if (!ids.ContainsKey(node))
						continue;
					XmlElement attached = Child(e, "Attached");
					attached.SetAttribute("Node", Num(ids[node]));
					attached.SetAttribute("Corner", Num(group.CornerOf(node)));
				}
			}
		}

		private static void ReadGroups(XmlElement root, Dictionary<string, DiagramItem> byId)
		{
			foreach (XmlElement e in Children(root["Groups"], "Group"))
			{
				DiagramNode master = GroupNode(e, "Master", byId);
				foreach (XmlElement attached in Children(e, "Attached"))
				{
					DiagramNode node = GroupNode(attached, "Node", byId);
					if (master != null && node != null)
						node.AttachTo(master, (AttachToNode)Int(attached, "Corner", 0));
				}
			}
		}

		private static DiagramNode GroupNode(XmlElement e, string name, Dictionary<string, DiagramItem> byId)
		{
			DiagramItem item;
			return byId.TryGetValue(e.GetAttribute(name), out item) ? item as DiagramNode : null;
		}
	}

	public partial class Group
	{
		/// <summary>The corner of the master the node is attached at (0 top left .. 3 bottom left).</summary>
		internal int CornerOf(DiagramNode node)
		{
			KeyValuePair<int, System.Drawing.SizeF> attachment;
			return attachments.TryGetValue(node, out attachment) ? attachment.Key : 0;
		}
	}
}
