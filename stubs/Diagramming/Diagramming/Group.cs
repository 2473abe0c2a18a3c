// Stand-in for the diagram library's groups, written from the parts' calls: nodes attached to a master
// node move with it.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>Where a node is attached on its master.</summary>
	public enum AttachToNode
	{
		TopLeft, TopRight, BottomRight, BottomLeft
	}

	/// <summary>A master node and the nodes attached to it, each kept at its offset from a corner of the master.</summary>
	public partial class Group
	{
		private readonly Dictionary<DiagramNode, KeyValuePair<int, SizeF>> attachments =
			new Dictionary<DiagramNode, KeyValuePair<int, SizeF>>();

		internal Group(Diagram diagram, DiagramNode master)
		{
			Diagram = diagram;
			MainItem = master;
			master.SubordinateGroup = this;
		}

		public Diagram Diagram { get; }
		public DiagramNode MainItem { get; }
		public DiagramNodeCollection AttachedNodes { get; } = new DiagramNodeCollection();
		public object Tag { get; set; }

		/// <summary>Attaches the node at its present offset from the master's corner (0 top left, 1 top right, 2 bottom right, 3 bottom left).</summary>
		public bool AttachToCorner(DiagramNode node, int corner)
		{
			if (node == null || node == MainItem || corner < 0 || corner > 3)
				return false;
			node.MasterGroup?.Detach(node);
			PointF p = Corner(MainItem.Bounds, corner);
			attachments[node] = new KeyValuePair<int, SizeF>(corner, new SizeF(node.Bounds.X - p.X, node.Bounds.Y - p.Y));
			AttachedNodes.Add(node);
			node.MasterGroup = this;
			return true;
		}

		public bool Detach(DiagramNode node)
		{
			if (!attachments.Remove(node))
				return false;
			AttachedNodes.Remove(node);
			node.MasterGroup = null;
			return true;
		}

		/// <summary>Puts the attached nodes back at their offsets after the master moved or was resized.</summary>
		internal void UpdateAttached()
		{
			foreach (KeyValuePair<DiagramNode, KeyValuePair<int, SizeF>> attachment in attachments)
			{
				PointF p = Corner(MainItem.Bounds, attachment.Value.Key);
				RectangleF b = attachment.Key.Bounds;
				var moved = new RectangleF(p.X + attachment.Value.Value.Width, p.Y + attachment.Value.Value.Height, b.Width, b.Height);
				if (moved != b)
					attachment.Key.Bounds = moved;
			}
		}

		/// <summary>Releases the attached nodes; the diagram raises GroupDestroyed.</summary>
		internal void Destroy()
		{
			foreach (DiagramNode node in new List<DiagramNode>(attachments.Keys))
				Detach(node);
			if (MainItem.SubordinateGroup == this)
				MainItem.SubordinateGroup = null;
		}

		private static PointF Corner(RectangleF b, int corner)
		{
			switch (corner)
			{
				case 1: return new PointF(b.Right, b.Top);
				case 2: return new PointF(b.Right, b.Bottom);
				case 3: return new PointF(b.Left, b.Bottom);
				default: return new PointF(b.Left, b.Top);
			}
		}
	}

	public class GroupEventArgs : System.EventArgs
	{
		public GroupEventArgs(Group group)
		{
			Group = group;
		}

		public Group Group { get; }
	}

	public abstract partial class DiagramNode
	{
		/// <summary>The group this node is attached to, or null.</summary>
		public Group MasterGroup { get; internal set; }

		/// <summary>The group whose master this node is, or null.</summary>
		public Group SubordinateGroup { get; internal set; }

		/// <summary>Attaches this node to the master's corner, creating the master's group when needed.</summary>
		public bool AttachTo(DiagramNode master, AttachToNode corner)
		{
			if (master == null)
				return false;
			Group group = master.SubordinateGroup ?? new Group(master.Parent ?? Parent, master);
			return group.AttachToCorner(this, (int)corner);
		}

		/// <summary>Moves the attached nodes after the bounds changed.</summary>
		internal void UpdateGroup()
		{
			SubordinateGroup?.UpdateAttached();
		}
	}

	public partial class Diagram
	{
		public event EventHandler<GroupEventArgs> GroupDestroyed;

		/// <summary>A removed master destroys its group; a removed attached node leaves its group.</summary>
		internal void OnNodeRemovedFromGroups(DiagramNode node)
		{
			node.MasterGroup?.Detach(node);
			Group group = node.SubordinateGroup;
			if (group != null)
			{
				// Raised while the attached nodes are still listed, so handlers can remove them.
				GroupDestroyed?.Invoke(this, new GroupEventArgs(group));
				group.Destroy();
			}
		}
	}

	public partial class Factory
	{
		/// <summary>Creates a group with the node as its master.</summary>
		public Group CreateGroup(DiagramNode master)
		{
			return master.SubordinateGroup ?? new Group(diagram, master);
		}
	}
}
