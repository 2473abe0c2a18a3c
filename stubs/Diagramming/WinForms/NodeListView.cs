// Stand-in for the diagram library's node palette, written from the parts' calls (parts 004 and 009):
// a grid of nodes, each drawn as an icon with its label below, that are dragged onto a DiagramView,
// which drops a copy of the dragged node (see DiagramView.NodeDrop).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public class NodeListView : ScrollableControl
	{
		/// <summary>The drag data format under which the dragged node travels.</summary>
		internal static readonly string NodeFormat = typeof(DiagramNode).FullName;

		private const int CellPadding = 6;
		private readonly List<DiagramNode> nodes = new List<DiagramNode>();
		private readonly List<string> labels = new List<string>();
		private Size iconSize = new Size(48, 48);
		private int selectedIndex = -1;
		private int pressIndex = -1;
		private Point pressPoint;

		public NodeListView()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			AutoScroll = true;
			BackColor = SystemColors.Window;
		}

		/// <summary>The size in pixels each node is drawn at.</summary>
		public Size IconSize
		{
			get { return iconSize; }
			set { iconSize = value; UpdateLayout(); }
		}

		/// <summary>Adds the node labelled with its text, a table with its caption.</summary>
		public void AddNode(DiagramNode node)
		{
			AddNode(node, node is TableNode table ? table.Caption : node.Text);
		}

		public void AddNode(DiagramNode node, string label)
		{
			if (node == null)
				throw new ArgumentNullException(nameof(node));
			nodes.Add(node);
			labels.Add(label ?? "");
			UpdateLayout();
		}

		public void ClearNodes()
		{
			nodes.Clear();
			labels.Clear();
			selectedIndex = pressIndex = -1;
			UpdateLayout();
		}

		private int TextHeight => 2 * Font.Height;
		private Size CellSize => new Size(Math.Max(iconSize.Width + 2 * CellPadding, 60), iconSize.Height + TextHeight + 2 * CellPadding);
		private int Columns => Math.Max(1, ClientSize.Width / CellSize.Width);

		/// <summary>The cell of the node with the index, in client coordinates.</summary>
		private Rectangle GetCell(int index)
		{
			Size cell = CellSize;
			int columns = Columns;
			int left = (ClientSize.Width - columns * cell.Width) / 2;
			return new Rectangle(Math.Max(0, left) + index % columns * cell.Width + AutoScrollPosition.X,
				index / columns * cell.Height + AutoScrollPosition.Y, cell.Width, cell.Height);
		}

		private int IndexAt(Point point)
		{
			for (int i = 0; i < nodes.Count; i++)
				if (GetCell(i).Contains(point))
					return i;
			return -1;
		}

		private void UpdateLayout()
		{
			int rows = (nodes.Count + Columns - 1) / Columns;
			AutoScrollMinSize = new Size(0, rows * CellSize.Height);
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateLayout();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			for (int i = 0; i < nodes.Count; i++)
			{
				Rectangle cell = GetCell(i);
				if (!cell.IntersectsWith(e.ClipRectangle))
					continue;
				if (i == selectedIndex)
					using (var back = new System.Drawing.SolidBrush(Color.FromArgb(80, SystemColors.Highlight)))
						g.FillRectangle(back, Rectangle.Inflate(cell, -2, -2));
				var icon = new Rectangle(cell.X + (cell.Width - iconSize.Width) / 2, cell.Y + CellPadding, iconSize.Width, iconSize.Height);
				DrawNode(g, nodes[i], icon);
				var text = new RectangleF(cell.X + 2, icon.Bottom + 2, cell.Width - 4, TextHeight);
				using (var brush = new System.Drawing.SolidBrush(ForeColor))
				using (var format = new StringFormat { Alignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
					g.DrawString(labels[i], Font, brush, text, format);
			}
		}

		/// <summary>Draws the node scaled to fit the icon rectangle, keeping its proportions.</summary>
		internal static void DrawNode(Graphics g, DiagramNode node, Rectangle icon)
		{
			RectangleF b = node.Bounds;
			if (b.Width <= 0 || b.Height <= 0)
				return;
			GraphicsState state = g.Save();
			MeasureUnit unit = node.MeasureUnit;
			float pixels = Math.Min(icon.Width / b.Width, icon.Height / b.Height);
			var graphics = new GdiGraphics(g);
			// The node draws in its diagram's unit; the page scale brings that unit to the icon's pixels.
			graphics.PageUnit = unit.GraphicsUnit;
			graphics.PageScale = pixels / unit.PixelsPerUnit(g.DpiX);
			graphics.TranslateTransform((icon.X + icon.Width / 2f) / pixels - (b.X + b.Width / 2),
				(icon.Y + icon.Height / 2f) / pixels - (b.Y + b.Height / 2));
			node.Draw(graphics, new RenderOptions { EnableShadows = false });
			g.Restore(state);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			pressPoint = e.Location;
			pressIndex = e.Button == MouseButtons.Left ? IndexAt(e.Location) : -1;
			if (pressIndex >= 0)
			{
				selectedIndex = pressIndex;
				Invalidate();
			}
		}

		/// <summary>Moving the pressed mouse past the drag size starts dragging the pressed node.</summary>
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
			if (index < nodes.Count)
				DoDragDrop(new DataObject(NodeFormat, nodes[index]), DragDropEffects.Copy);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			pressIndex = -1;
		}
	}
}
