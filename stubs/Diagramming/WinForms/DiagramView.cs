// Stand-in for the diagram library's WinForms view, written from the parts' calls: paints the diagram
// with zoom and scroll, and lets the user select, move and draw items with the mouse.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	/// <summary>A control that shows a diagram.</summary>
	public partial class DiagramView : ScrollableControl
	{
		private Diagram diagram;
		private float zoomFactor = 100;
		private bool showScrollbars = true;
		// The scroll area in diagram units: the diagram's bounds and every visible item.
		private RectangleF scrollBounds;

		public DiagramView()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			AutoScroll = true;
			BackColor = Color.White;
			Diagram = new Diagram();
			AttachNodeDrop();
			ShowToolTips = true;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Diagram Diagram
		{
			get { return diagram; }
			set
			{
				if (diagram != null)
					diagram.Repaint -= OnDiagramRepaint;
				diagram = value ?? new Diagram();
				diagram.Repaint += OnDiagramRepaint;
				UpdateScrollSize();
				Invalidate();
			}
		}

		public Behavior Behavior { get; set; } = Behavior.LinkShapes;
		public bool AllowInplaceEdit { get; set; }

		public bool ShowScrollbars
		{
			get { return showScrollbars; }
			set
			{
				showScrollbars = value;
				UpdateScrollSize();
			}
		}

		public MouseWheelAction MouseWheelAction { get; set; } = MouseWheelAction.Scroll;
		public string LicenseKey { get; set; }
		public bool AntiAlias { get; set; } = true;

		/// <summary>Zoom in percent.</summary>
		public float ZoomFactor
		{
			get { return zoomFactor; }
			set
			{
				zoomFactor = Math.Max(5, Math.Min(value, 2000));
				UpdateScrollSize();
				Invalidate();
			}
		}

		/// <summary>The left of the visible area in diagram units.</summary>
		public float ScrollX
		{
			get { return scrollBounds.X - AutoScrollPosition.X / Scale; }
			set { SetScroll(value, ScrollY); }
		}

		/// <summary>The top of the visible area in diagram units.</summary>
		public float ScrollY
		{
			get { return scrollBounds.Y - AutoScrollPosition.Y / Scale; }
			set { SetScroll(ScrollX, value); }
		}

		public void ScrollTo(float x, float y) => SetScroll(x, y);

		private void SetScroll(float x, float y)
		{
			AutoScrollPosition = new Point((int)((x - scrollBounds.X) * Scale), (int)((y - scrollBounds.Y) * Scale));
			Invalidate();
			OnScrollChanged();
		}

		/// <summary>Screen pixels per diagram unit at the current zoom.</summary>
		private new float Scale
		{
			get
			{
				float dpi = 96;
				return diagram.MeasureUnit.PixelsPerUnit(dpi) * zoomFactor / 100;
			}
		}

		public PointF ClientToDoc(Point point)
		{
			return new PointF((point.X - AutoScrollPosition.X) / Scale + scrollBounds.X,
				(point.Y - AutoScrollPosition.Y) / Scale + scrollBounds.Y);
		}

		public Point DocToClient(PointF point)
		{
			return new Point((int)Math.Round((point.X - scrollBounds.X) * Scale + AutoScrollPosition.X),
				(int)Math.Round((point.Y - scrollBounds.Y) * Scale + AutoScrollPosition.Y));
		}

		public Rectangle DocToClient(RectangleF rect)
		{
			Point p1 = DocToClient(rect.Location);
			Point p2 = DocToClient(new PointF(rect.Right, rect.Bottom));
			return Rectangle.FromLTRB(p1.X, p1.Y, p2.X, p2.Y);
		}

		public RectangleF ClientToDoc(Rectangle rect)
		{
			PointF p1 = ClientToDoc(rect.Location);
			PointF p2 = ClientToDoc(new Point(rect.Right, rect.Bottom));
			return RectangleF.FromLTRB(p1.X, p1.Y, p2.X, p2.Y);
		}

		/// <summary>Sets the zoom so the whole diagram fits the control.</summary>
		public void ZoomToFit()
		{
			RectangleF bounds = diagram.Bounds;
			if (bounds.Width <= 0 || bounds.Height <= 0 || ClientSize.Width <= 0 || ClientSize.Height <= 0)
				return;
			float ppu = diagram.MeasureUnit.PixelsPerUnit(96);
			float zoom = Math.Min(ClientSize.Width / (bounds.Width * ppu), ClientSize.Height / (bounds.Height * ppu));
			ZoomFactor = zoom * 100 * 0.98f;
			SetScroll(bounds.X, bounds.Y);
		}

		/// <summary>Scrolls so that the item is visible.</summary>
		public void BringIntoView(DiagramItem item)
		{
			RectangleF r = item.GetBounds();
			RectangleF visible = ClientToDoc(ClientRectangle);
			if (!visible.Contains(r))
				SetScroll(r.X - visible.Width / 2 + r.Width / 2, r.Y - visible.Height / 2 + r.Height / 2);
		}

		private void OnDiagramRepaint(object sender, EventArgs e)
		{
			UpdateScrollSize();
			Invalidate();
		}

		/// <summary>Fits the scroll area to the diagram's bounds and items; not while a drag holds the mouse, so the
		/// dragged point keeps its place (the capture's end brings the area up to date).</summary>
		private void UpdateScrollSize()
		{
			if (diagram == null || Capture)
				return;
			scrollBounds = diagram.Bounds;
			foreach (DiagramItem item in diagram.Items)
				if (item.Visible)
					scrollBounds = RectangleF.Union(scrollBounds, item.GetBounds());
			AutoScroll = ShowScrollbars;
			if (!ShowScrollbars)
				return;
			var size = new Size((int)Math.Ceiling(scrollBounds.Width * Scale), (int)Math.Ceiling(scrollBounds.Height * Scale));
			if (AutoScrollMinSize != size)
				AutoScrollMinSize = size;
		}

		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			base.OnMouseCaptureChanged(e);
			UpdateScrollSize();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = AntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.Default;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			g.PageUnit = diagram.MeasureUnit.GraphicsUnit;
			g.PageScale = zoomFactor / 100;
			// The world transform is applied before the page transform, so the translation below is in diagram units.
			var m = new Matrix();
			m.Translate(AutoScrollPosition.X / Scale - scrollBounds.X, AutoScrollPosition.Y / Scale - scrollBounds.Y);
			g.Transform = m;
			var graphics = new GdiGraphics(g);
			DrawDiagram(graphics, new RenderOptions());
			DrawSelection(graphics);
			DrawAnchors(graphics);
			DrawInteraction(graphics);
		}

		/// <summary>Paints the background and every visible item, shadows first.</summary>
		internal void DrawDiagram(IGraphics graphics, RenderOptions options)
		{
			diagram.Draw(graphics, options, diagram.Bounds);
		}

		private void DrawSelection(IGraphics graphics)
		{
			float size = HandleSize;
			using (var pen = new System.Drawing.Pen(Color.Black, 0))
			using (var fill = new System.Drawing.SolidBrush(Color.White))
			{
				foreach (DiagramItem item in diagram.Selection.Items)
				{
					if (item is DiagramNode node)
					{
						DrawNodeHandles(graphics, node);
					}
					else if (item is DiagramLink link)
					{
						foreach (PointF p in link.ControlPoints)
						{
							graphics.FillRectangle(fill, p.X - size / 2, p.Y - size / 2, size, size);
							graphics.DrawRectangle(pen, p.X - size / 2, p.Y - size / 2, size, size);
						}
					}
				}
			}
		}

		/// <summary>The size of selection handles: six pixels in diagram units.</summary>
		internal float HandleSize => 6 / Scale;

		/// <summary>Corners and edge middles, in the order of the resize handles.</summary>
		internal static PointF[] GetHandlePoints(RectangleF b)
		{
			float cx = b.X + b.Width / 2, cy = b.Y + b.Height / 2;
			return new[]
			{
				new PointF(b.Left, b.Top), new PointF(b.Right, b.Top), new PointF(b.Right, b.Bottom), new PointF(b.Left, b.Bottom),
				new PointF(cx, b.Top), new PointF(b.Right, cy), new PointF(cx, b.Bottom), new PointF(b.Left, cy)
			};
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			Invalidate();
			OnScrollChanged();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Without a key the wheel scrolls; with Ctrl it zooms, or always zooms in Zoom mode.
			bool zoom = MouseWheelAction == MouseWheelAction.Zoom ||
				(MouseWheelAction == MouseWheelAction.ScrollOrZoomWithoutKey && (ModifierKeys & Keys.Control) != 0);
			if (zoom)
			{
				PointF before = ClientToDoc(e.Location);
				ZoomFactor = ZoomFactor * (e.Delta > 0 ? 1.1f : 1 / 1.1f);
				PointF after = ClientToDoc(e.Location);
				SetScroll(ScrollX + before.X - after.X, ScrollY + before.Y - after.Y);
				return;
			}
			base.OnMouseWheel(e);
			Invalidate();
			OnScrollChanged();
		}
	}
}
