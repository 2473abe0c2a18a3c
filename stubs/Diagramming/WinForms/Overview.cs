// Stand-in for the diagram library's overview control, written from part 024's calls: the whole diagram
// of a view drawn small, the view's visible area marked on it and the rest dimmed; a press or drag moves
// the view's visible area to the mouse.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public class Overview : ScrollableControl
	{
		private DiagramView view;
		private float scaleFactor = 10;
		private SizeF grab;
		private bool dragging;

		public Overview()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			BackColor = Color.White;
		}

		/// <summary>The view whose diagram is shown and whose visible area the overview moves.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DiagramView DiagramView
		{
			get { return view; }
			set
			{
				if (view != null)
				{
					view.Paint -= OnViewChanged;
					view.Resize -= OnViewChanged;
				}
				view = value;
				if (view != null)
				{
					// The view paints after every change of its diagram, scroll position or zoom.
					view.Paint += OnViewChanged;
					view.Resize += OnViewChanged;
				}
				Invalidate();
			}
		}

		/// <summary>The colour laid over the parts of the diagram the view does not show.</summary>
		public Color DimColor { get; set; } = Color.FromArgb(50, Color.Black);
		public bool DisplayImages { get; set; } = true;
		public bool DisplayShadows { get; set; } = true;
		public bool DisplayText { get; set; } = true;
		public bool ShowScrollbars { get; set; } = true;

		/// <summary>The overview's zoom in percent.</summary>
		public float ScaleFactor
		{
			get { return scaleFactor; }
			set { scaleFactor = Math.Max(1, value); Invalidate(); }
		}

		private Diagram Diagram => view?.Diagram;

		/// <summary>Screen pixels per diagram unit.</summary>
		private float Scale => Diagram.MeasureUnit.PixelsPerUnit(96) * scaleFactor / 100;

		private void OnViewChanged(object sender, EventArgs e)
		{
			UpdateScrollSize();
			Invalidate();
		}

		private void UpdateScrollSize()
		{
			AutoScroll = ShowScrollbars;
			if (Diagram == null || !ShowScrollbars)
				return;
			var size = new Size((int)Math.Ceiling(Diagram.Bounds.Width * Scale), (int)Math.Ceiling(Diagram.Bounds.Height * Scale));
			if (AutoScrollMinSize != size)
				AutoScrollMinSize = size;
		}

		/// <summary>The point of the diagram under the client point.</summary>
		internal PointF ClientToDoc(Point point)
		{
			return new PointF((point.X - AutoScrollPosition.X) / Scale + Diagram.Bounds.X,
				(point.Y - AutoScrollPosition.Y) / Scale + Diagram.Bounds.Y);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Diagram == null)
				return;
			var graphics = new GdiGraphics(e.Graphics);
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			graphics.PageUnit = Diagram.MeasureUnit.GraphicsUnit;
			graphics.PageScale = scaleFactor / 100;
			RectangleF bounds = Diagram.Bounds;
			graphics.TranslateTransform(AutoScrollPosition.X / Scale - bounds.X, AutoScrollPosition.Y / Scale - bounds.Y);
			var options = new RenderOptions { EnableImages = DisplayImages, EnableShadows = DisplayShadows, EnableText = DisplayText };
			view.DrawDiagram(graphics, options);

			// Dim what lies outside the view's visible area and frame the area.
			RectangleF visible = RectangleF.Intersect(view.ClientToDoc(view.ClientRectangle), bounds);
			using (var dim = new System.Drawing.SolidBrush(DimColor))
			{
				graphics.FillRectangle(dim, bounds.X, bounds.Y, bounds.Width, visible.Y - bounds.Y);
				graphics.FillRectangle(dim, bounds.X, visible.Bottom, bounds.Width, bounds.Bottom - visible.Bottom);
				graphics.FillRectangle(dim, bounds.X, visible.Y, visible.X - bounds.X, visible.Height);
				graphics.FillRectangle(dim, visible.Right, visible.Y, bounds.Right - visible.Right, visible.Height);
			}
			using (var pen = new System.Drawing.Pen(Color.Black, 0))
				graphics.DrawRectangle(pen, visible.X, visible.Y, visible.Width, visible.Height);
		}

		/// <summary>A press inside the visible area takes hold of it; a press elsewhere centres it on the mouse.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (Diagram == null || e.Button != MouseButtons.Left)
				return;
			PointF p = ClientToDoc(e.Location);
			RectangleF visible = view.ClientToDoc(view.ClientRectangle);
			grab = visible.Contains(p) ? new SizeF(p.X - visible.X, p.Y - visible.Y) : new SizeF(visible.Width / 2, visible.Height / 2);
			dragging = true;
			Capture = true;
			MoveView(p);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragging)
				MoveView(ClientToDoc(e.Location));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragging = false;
			Capture = false;
		}

		private void MoveView(PointF p)
		{
			view.ScrollTo(p.X - grab.Width, p.Y - grab.Height);
			Invalidate();
		}
	}
}
