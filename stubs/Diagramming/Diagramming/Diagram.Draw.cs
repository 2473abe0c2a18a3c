// Stand-in for the diagram library's Diagram: drawing of the whole diagram.
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>Paints the background, then the shadows, then links under nodes.</summary>
		public virtual void Draw(IGraphics graphics, RenderOptions options, RectangleF clip)
		{
			if (options.EnableBackground && BackBrush != null)
				using (System.Drawing.Brush brush = BackBrush.CreateGdiBrush(Bounds))
					graphics.FillRectangle(brush, Bounds);
			DrawGrid(graphics);
			DrawBackgroundOverlay(graphics, clip);
			if (options.EnableShadows)
				foreach (DiagramNode node in Nodes)
					if (node.Visible)
						node.DrawShadow(graphics, options);
			// Containers lie under the links between the nodes they hold.
			foreach (DiagramNode node in Nodes)
				if (node.Visible && node is ContainerNode)
					DrawItem(graphics, node, options);
			foreach (DiagramLink link in Links)
				if (link.Visible)
					DrawItem(graphics, link, options);
			foreach (DiagramNode node in Nodes)
				if (node.Visible && !(node is ContainerNode))
					DrawItem(graphics, node, options);
		}

		/// <summary>Draws one item, keeping the graphics state it may change.</summary>
		protected virtual void DrawItem(IGraphics graphics, DiagramItem item, RenderOptions options)
		{
			var state = graphics.Save();
			(graphics as Export.IItemGroups)?.BeginItem(item);
			item.Draw(graphics, options);
			DrawItemOverlay(graphics, item);
			(graphics as Export.IItemGroups)?.EndItem();
			graphics.Restore(state);
		}

		/// <summary>What parts paint over an item after it is drawn.</summary>
		partial void DrawItemOverlay(IGraphics graphics, DiagramItem item);

		/// <summary>What parts paint on the background after the brush.</summary>
		partial void DrawBackgroundOverlay(IGraphics graphics, RectangleF clip);
	}
}
