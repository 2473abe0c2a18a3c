// Stand-in for the diagram library's node palette, the least that part 004 needs (written by its helper;
// the part 009 helper writes the full one): a list of template nodes drawn as icons with labels, from
// which a node is dragged onto a DiagramView, where a copy of it is created.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public partial class NodeListView : ListBox
	{
		private Size iconSize = new Size(32, 32);
		private Point pressPoint;
		private int pressIndex = -1;

		public NodeListView()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = iconSize.Height + 8;
		}

		/// <summary>The size in pixels of the nodes' icons.</summary>
		public Size IconSize
		{
			get { return iconSize; }
			set
			{
				iconSize = value;
				ItemHeight = Math.Min(255, value.Height + 8);
				Invalidate();
			}
		}

		/// <summary>Adds a template node, labelled with its caption or text.</summary>
		public void AddNode(DiagramNode node)
		{
			Items.Add(new Entry(node, (node as TableNode)?.Caption ?? node.Text ?? ""));
		}

		private sealed class Entry
		{
			public Entry(DiagramNode node, string label)
			{
				Node = node;
				Label = label;
			}

			public DiagramNode Node { get; }
			public string Label { get; }
			public override string ToString() => Label;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0 || e.Index >= Items.Count || !(Items[e.Index] is Entry entry))
				return;
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			var icon = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 4, iconSize.Width, iconSize.Height);
			RectangleF b = entry.Node.Bounds;
			if (b.Width > 0 && b.Height > 0)
			{
				// The node is drawn in its own units, scaled down to fit the icon.
				GraphicsState state = g.Save();
				g.SetClip(icon);
				float scale = Math.Min(icon.Width / b.Width, icon.Height / b.Height);
				g.TranslateTransform(icon.X, icon.Y);
				g.ScaleTransform(scale, scale);
				entry.Node.DrawLocal(new GdiGraphics(g), new RenderOptions { EnableText = false });
				g.Restore(state);
			}
			var textRect = new RectangleF(icon.Right + 6, e.Bounds.Y, e.Bounds.Right - icon.Right - 6, e.Bounds.Height);
			using (var brush = new System.Drawing.SolidBrush(e.ForeColor))
			using (var format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
				g.DrawString(entry.Label, Font, brush, textRect, format);
			e.DrawFocusRectangle();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			pressPoint = e.Location;
			pressIndex = e.Button == MouseButtons.Left ? IndexFromPoint(e.Location) : -1;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (pressIndex < 0 || e.Button != MouseButtons.Left)
				return;
			Size drag = SystemInformation.DragSize;
			if (Math.Abs(e.X - pressPoint.X) <= drag.Width && Math.Abs(e.Y - pressPoint.Y) <= drag.Height)
				return;
			int index = pressIndex;
			pressIndex = -1;
			if (index < Items.Count && Items[index] is Entry entry)
				DoDragDrop(new DataObject(typeof(DiagramNode).FullName, entry.Node), DragDropEffects.Copy);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			pressIndex = -1;
		}

		/// <summary>A copy of a template node for the diagram, or null for kinds it cannot copy.</summary>
		internal static DiagramNode CopyNode(DiagramNode template, Diagram diagram)
		{
			if (template is TableNode table)
				return new TableNode(table);
			if (template is ShapeNode shape)
				return new ShapeNode(diagram)
				{
					Bounds = shape.Bounds, Shape = shape.Shape, Text = shape.Text, Brush = shape.Brush, Pen = shape.Pen,
					TextBrush = shape.TextBrush, Font = shape.Font, Image = shape.Image, Tag = shape.Tag
				};
			return null;
		}
	}

	public partial class DiagramView
	{
		/// <summary>Creates a copy of the template with its top left corner at the point, as a drop does,
		/// raising NodeCreating and NodeCreated.</summary>
		internal DiagramNode DropNode(DiagramNode template, PointF point)
		{
			DiagramNode node = NodeListView.CopyNode(template, diagram);
			if (node == null)
				return null;
			node.Bounds = new RectangleF(point, template.Bounds.Size);
			Focus();
			return AddCreatedNode(node) ? node : null;
		}
	}
}

namespace MindFusion.Diagramming.WinForms.Controls
{
	// Part 004 imports this namespace without using anything from it.
	internal static class NamespaceMarker
	{
	}
}
