// Stand-in for the diagram library's shape toolbox: a list of shapes drawn as icons with their names,
// from which a shape is dragged onto a DiagramView.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public class ShapeListBox : ListBox
	{
		private Shape[] shapes = new Shape[0];
		private Point pressPoint;
		private int pressIndex = -1;

		public ShapeListBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = 40;
			// Until Shapes is set, the list holds every registered shape: the stock ones and any made so far.
			Shapes = System.Linq.Enumerable.ToArray(Shape.All);
		}

		/// <summary>The colour the shapes' icons are filled with.</summary>
		public Color ShapeFillColor { get; set; } = Color.LightSteelBlue;

		/// <summary>The listed shapes, each shown by its DisplayName (or Id).</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Shape[] Shapes
		{
			get { return shapes; }
			set
			{
				shapes = value ?? new Shape[0];
				BeginUpdate();
				Items.Clear();
				foreach (Shape shape in shapes)
					Items.Add(shape);
				EndUpdate();
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0 || e.Index >= Items.Count || !(Items[e.Index] is Shape shape))
				return;
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			int side = e.Bounds.Height - 8;
			var icon = new RectangleF(e.Bounds.X + 4, e.Bounds.Y + 4, side, side);
			using (GraphicsPath path = shape.CreatePath(icon))
			using (var fill = new System.Drawing.SolidBrush(ShapeFillColor))
			using (var pen = new System.Drawing.Pen(Color.Black, 1))
			{
				g.FillPath(fill, path);
				g.DrawPath(pen, path);
				using (GraphicsPath decorations = shape.CreateDecorationPath(icon))
					if (decorations != null)
						g.DrawPath(pen, decorations);
			}
			string text = shape.DisplayName ?? shape.Id ?? "";
			var textRect = new RectangleF(icon.Right + 6, e.Bounds.Y, e.Bounds.Right - icon.Right - 6, e.Bounds.Height);
			using (var brush = new System.Drawing.SolidBrush(e.ForeColor))
			using (var format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
				g.DrawString(text, Font, brush, textRect, format);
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
			if (index < Items.Count && Items[index] is Shape shape)
				DoDragDrop(new DataObject(typeof(Shape).FullName, shape), DragDropEffects.Copy);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			pressIndex = -1;
		}
	}
}
