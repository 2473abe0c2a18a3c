// Stand-in for the diagram library's node components (the parts of a CompositeNode), written from the
// calls of parts 025 and 003: a component measures itself, is given its bounds in the node's own
// coordinates (origin at the node's top left) and draws there.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.Components
{
	/// <summary>Space around a component's content: left, top, right, bottom.</summary>
	public struct Thickness
	{
		public Thickness(float all) : this(all, all, all, all)
		{
		}

		public Thickness(float left, float top, float right, float bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }

		/// <summary>Parses "1", "2,3" (horizontal, vertical) or "2,3,2,2" (left, top, right, bottom).</summary>
		public static Thickness Parse(string text)
		{
			float[] v = Array.ConvertAll(text.Split(','), s => float.Parse(s.Trim(), CultureInfo.InvariantCulture));
			if (v.Length == 1)
				return new Thickness(v[0]);
			if (v.Length == 2)
				return new Thickness(v[0], v[1], v[0], v[1]);
			return new Thickness(v[0], v[1], v[2], v[3]);
		}
	}

	/// <summary>The base of all components.</summary>
	public class ComponentBase
	{
		public string Name { get; set; }
		public bool Visible { get; set; } = true;

		/// <summary>The cell the component takes in a GridPanel.</summary>
		public int GridRow { get; set; }
		public int GridColumn { get; set; }

		/// <summary>Components that take mouse input themselves.</summary>
		public bool IsInteractive { get; set; }

		/// <summary>The place given by the last arrangement, in the node's own coordinates.</summary>
		public RectangleF Bounds { get; set; }

		/// <summary>The container holding this component, or null for a node's top component.</summary>
		public ComponentBase Parent { get; internal set; }

		/// <summary>The node the component belongs to.</summary>
		public CompositeNode Node
		{
			get
			{
				ComponentBase top = this;
				while (top.Parent != null)
					top = top.Parent;
				return top.node;
			}
		}

		internal CompositeNode node;

		/// <summary>The size the component wants within the available size.</summary>
		public virtual SizeF GetDesiredSize(SizeF availableSize, IGraphics graphics)
		{
			return SizeF.Empty;
		}

		/// <summary>Takes the given space as bounds; containers place their children within it.</summary>
		public virtual void ArrangeComponents(RectangleF availableSpace, IGraphics graphics)
		{
			Bounds = availableSpace;
		}

		public virtual void Draw(IGraphics graphics, RenderOptions options)
		{
		}

		/// <summary>Marks the layout as stale: the node arranges its components again before it is drawn.</summary>
		public void InvalidateLayout()
		{
			CompositeNode owner = Node;
			if (owner != null)
				owner.InvalidateLayout();
		}

		public void Invalidate()
		{
			Node?.Invalidate();
		}

		/// <summary>The component under the point (node coordinates), searching children first.</summary>
		public virtual ComponentBase HitTest(PointF point)
		{
			return Visible && Bounds.Contains(point) ? this : null;
		}

		/// <summary>Finds the named component here or below.</summary>
		public virtual ComponentBase FindComponent(string name)
		{
			return Name == name ? this : null;
		}

		/// <summary>A diagram point in the component's coordinates, with (0, 0) at its top left.</summary>
		public PointF ToLocal(PointF point)
		{
			RectangleF nodeBounds = Node != null ? Node.Bounds : RectangleF.Empty;
			return new PointF(point.X - nodeBounds.X - Bounds.X, point.Y - nodeBounds.Y - Bounds.Y);
		}

		public virtual CursorHint GetCursor(PointF point) => CursorHint.Default;
		public virtual void OnMouseDown(PointF point) { }
		public virtual void OnMouseMove(PointF point) { }
		public virtual void OnMouseUp(PointF point) { }
	}

	/// <summary>The children of a container; adding sets their parent.</summary>
	public class ComponentCollection : Collection<ComponentBase>
	{
		private readonly ComponentBase owner;
		private readonly CompositeNode node;

		internal ComponentCollection(ComponentBase owner, CompositeNode node)
		{
			this.owner = owner;
			this.node = node;
		}

		protected override void InsertItem(int index, ComponentBase item)
		{
			base.InsertItem(index, item);
			item.Parent = owner;
			if (node != null)
				item.node = node;
			Changed();
		}

		protected override void RemoveItem(int index)
		{
			ComponentBase item = this[index];
			base.RemoveItem(index);
			item.Parent = null;
			Changed();
		}

		private void Changed()
		{
			if (node != null)
				node.InvalidateLayout();
			else
				owner?.InvalidateLayout();
		}
	}
}
