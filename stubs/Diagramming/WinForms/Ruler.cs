// Stand-in for the diagram library's ruler control, written from part 009's calls: a container that
// hosts a DiagramView and paints a horizontal and a vertical ruler along it, in the chosen unit,
// following the view's scrolling and zoom.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public class Ruler : ContainerControl
	{
		private const int Thickness = 18;
		private DiagramView view;
		private MeasureUnit unit = MeasureUnit.Millimeter;
		private Color textColor = SystemColors.ControlText;

		public Ruler()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			Padding = new Padding(Thickness, Thickness, 0, 0);
		}

		/// <summary>The unit the scales are marked in.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MeasureUnit Unit
		{
			get { return unit; }
			set { unit = value ?? MeasureUnit.Millimeter; Invalidate(); }
		}

		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; Invalidate(); }
		}

		/// <summary>Whether the corner shows the unit's abbreviation.</summary>
		public bool ShowIcon { get; set; } = true;

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is DiagramView added)
			{
				view = added;
				// The view paints after every scroll, zoom and change; the scales follow it.
				view.Paint += (sender, args) => Invalidate(new Rectangle(0, 0, Width, Thickness), false);
				view.Paint += (sender, args) => Invalidate(new Rectangle(0, 0, Thickness, Height), false);
				view.Resize += (sender, args) => Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			using (var back = new SolidBrush(BackColor))
			{
				g.FillRectangle(back, 0, 0, Width, Thickness);
				g.FillRectangle(back, 0, 0, Thickness, Height);
			}
			using (var pen = new Pen(ForeColor))
			{
				g.DrawLine(pen, Thickness - 1, Thickness - 1, Width, Thickness - 1);
				g.DrawLine(pen, Thickness - 1, Thickness - 1, Thickness - 1, Height);
				if (view != null && view.Diagram != null)
				{
					DrawScale(g, pen, true);
					DrawScale(g, pen, false);
				}
			}
			if (ShowIcon)
				using (var brush = new SolidBrush(TextColor))
					g.DrawString(Abbreviation, Font, brush, 1, 2);
		}

		private string Abbreviation =>
			unit == MeasureUnit.Inch ? "in" : unit == MeasureUnit.Millimeter ? "mm" : unit == MeasureUnit.Point ? "pt" :
			unit == MeasureUnit.Pixel ? "px" : "";

		/// <summary>Ticks and numbers along one edge of the view: whole units get a number when there
		/// is room, and are split in eighths (inches) or tenths (other units) as far as space allows.</summary>
		private void DrawScale(Graphics g, Pen pen, bool horizontal)
		{
			// A value on the scale, in the ruler's unit, for a pixel of this control.
			float k = unit.Inches / view.Diagram.MeasureUnit.Inches;
			PointF origin = view.ClientToDoc(Point.Empty);
			PointF far = view.ClientToDoc(new Point(100, 100));
			float pixelsPerUnit = 100 / ((horizontal ? far.X - origin.X : far.Y - origin.Y) / k);
			float start = (horizontal ? origin.X : origin.Y) / k;
			int offset = horizontal ? view.Left : view.Top;
			int length = horizontal ? view.Width : view.Height;
			if (pixelsPerUnit <= 0)
				return;

			// The labelled step: the smallest of 1, 2, 5, 10, 20, 50... units at least 40 pixels apart.
			float step = 1;
			while (step * pixelsPerUnit < 40)
				step *= step.ToString().StartsWith("2") ? 2.5f : 2;
			int divisions = unit == MeasureUnit.Inch && step == 1 ? 8 : 10;
			while (divisions > 1 && step / divisions * pixelsPerUnit < 5)
				divisions = divisions == 8 ? 4 : divisions == 4 ? 2 : divisions == 10 ? 5 : divisions == 5 ? 2 : 1;
			float minor = step / divisions;

			using (var brush = new SolidBrush(TextColor))
			{
				long first = (long)Math.Floor(start / minor);
				for (long i = first; ; i++)
				{
					float value = i * minor;
					float pixel = offset + (value - start) * pixelsPerUnit;
					if (pixel > offset + length)
						break;
					if (pixel < Thickness)
						continue;
					bool major = i % divisions == 0;
					bool half = divisions % 2 == 0 && i % (divisions / 2) == 0;
					int tick = major ? Thickness - 2 : half ? Thickness / 2 : Thickness / 4;
					if (horizontal)
						g.DrawLine(pen, pixel, Thickness - 1 - tick, pixel, Thickness - 1);
					else
						g.DrawLine(pen, Thickness - 1 - tick, pixel, Thickness - 1, pixel);
					if (major)
					{
						string text = Math.Round(value, 3).ToString();
						if (horizontal)
							g.DrawString(text, Font, brush, pixel + 1, 0);
						else
							g.DrawString(text, Font, brush, 0, pixel + 1);
					}
				}
			}
		}
	}
}
