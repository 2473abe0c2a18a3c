// Stand-in for the diagram library's composite node, written from the calls of parts 025 and 003:
// a node drawn by its components, which are laid out to fill its bounds.
using System.Drawing;
using System.Xml;
using MindFusion.Diagramming.Components;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public class CompositeNode : DiagramNode
	{
		private bool layoutValid;
		private SizeF arrangedSize;

		public CompositeNode()
		{
			Components = new ComponentCollection(null, this);
		}

		/// <summary>The node belongs to the diagram (Parent is set) from here on, before it is added.</summary>
		public CompositeNode(Diagram diagram) : base(diagram)
		{
			Components = new ComponentCollection(null, this);
		}

		/// <summary>The top components; each fills the whole node.</summary>
		public ComponentCollection Components { get; }

		/// <summary>Finds the named component anywhere in the tree.</summary>
		public ComponentBase FindComponent(string name)
		{
			foreach (ComponentBase component in Components)
			{
				ComponentBase found = component.FindComponent(name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>The component under a diagram point, or null.</summary>
		public ComponentBase GetComponentAt(PointF point)
		{
			ArrangeIfNeeded();
			var local = new PointF(point.X - Bounds.X, point.Y - Bounds.Y);
			for (int i = Components.Count - 1; i >= 0; i--)
			{
				ComponentBase hit = Components[i].HitTest(local);
				if (hit != null)
					return hit;
			}
			return null;
		}

		/// <summary>Whether the components are saved with the node; derived nodes that rebuild them say no.</summary>
		protected virtual bool SerializeComponents()
		{
			return true;
		}

		internal void InvalidateLayout()
		{
			layoutValid = false;
			Invalidate();
		}

		/// <summary>Lays the components out over the node's local bounds when they or the size changed.</summary>
		private void ArrangeIfNeeded()
		{
			if (layoutValid && arrangedSize == Bounds.Size)
				return;
			Diagram diagram = Parent ?? new Diagram();
			using (IGraphics graphics = diagram.CreateMeasureGraphics())
				foreach (ComponentBase component in Components)
					component.ArrangeComponents(GetLocalBounds(), graphics);
			arrangedSize = Bounds.Size;
			layoutValid = true;
		}

		public override void DrawLocal(IGraphics graphics, RenderOptions options)
		{
			ArrangeIfNeeded();
			foreach (ComponentBase component in Components)
				if (component.Visible)
					component.Draw(graphics, options);
		}
	}
}
