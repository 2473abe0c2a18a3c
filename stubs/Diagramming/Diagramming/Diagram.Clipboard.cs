// Stand-in for the diagram library's copying and pasting of items, written from the parts' calls. The
// copied items travel as a diagram document in the one XML format (see DiagramXmlFormat), so they can
// be pasted into any diagram, in this process or in another.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>Raised for each node that a paste adds, after the pasted items are in the diagram.</summary>
		public event EventHandler<NodeEventArgs> NodePasted;

		/// <summary>The selected nodes and the selected links whose two ends are among them, as a diagram
		/// document; null when no node is selected.</summary>
		internal string CopySelection()
		{
			var nodes = new HashSet<DiagramItem>(Selection.Items.OfType<DiagramNode>());
			if (nodes.Count == 0)
				return null;
			var links = new HashSet<DiagramItem>(Selection.Items.OfType<DiagramLink>()
				.Where(l => nodes.Contains(l.Origin) && nodes.Contains(l.Destination)));
			var document = new XmlDocument();
			SaveToXml(document);
			Keep(document.DocumentElement["Nodes"], Nodes, nodes);
			Keep(document.DocumentElement["Links"], Links, links);
			return document.OuterXml;
		}

		/// <summary>The writer puts the i-th item of the list into the i-th child element; the children
		/// of items not kept are removed.</summary>
		private static void Keep<T>(XmlElement parent, IList<T> items, HashSet<DiagramItem> kept) where T : DiagramItem
		{
			XmlElement[] elements = parent.ChildNodes.OfType<XmlElement>().ToArray();
			for (int i = 0; i < elements.Length; i++)
				if (!kept.Contains(items[i]))
					parent.RemoveChild(elements[i]);
		}

		/// <summary>Adds the items of a copied document, moved by (dx, dy), selects them when asked and
		/// raises NodePasted for each node. Text that is not a diagram throws FileLoadException.</summary>
		internal List<DiagramItem> PasteItems(string document, float dx, float dy, bool select)
		{
			var scratch = new Diagram();
			scratch.LoadFromString(document);
			DiagramNode[] nodes = scratch.Nodes.ToArray();
			DiagramLink[] links = scratch.Links.ToArray();
			scratch.ClearAll();

			var pasted = new List<DiagramItem>();
			foreach (DiagramNode node in nodes)
			{
				var bounds = node.Bounds;
				bounds.Offset(dx, dy);
				node.SetBounds(bounds, false, false);
				Nodes.Add(node);
				pasted.Add(node);
			}
			foreach (DiagramLink link in links)
			{
				for (int i = 0; i < link.ControlPoints.Count; i++)
					link.ControlPoints[i] = new System.Drawing.PointF(link.ControlPoints[i].X + dx, link.ControlPoints[i].Y + dy);
				Links.Add(link);
				pasted.Add(link);
			}
			if (select)
			{
				Selection.Clear();
				foreach (DiagramItem item in pasted)
					Selection.AddItem(item);
			}
			foreach (DiagramNode node in nodes)
				NodePasted?.Invoke(this, new NodeEventArgs(node));
			Invalidate();
			return pasted;
		}

		/// <summary>Removes the selected items; a node takes its links along.</summary>
		internal void RemoveSelection()
		{
			foreach (DiagramItem item in Selection.Items.ToArray())
				Remove(item);
		}
	}
}
