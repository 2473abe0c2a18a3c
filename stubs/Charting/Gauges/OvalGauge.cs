// Stand-in for the gauge library's gauges, scales, ticks and pointers, written from part 003's calls:
// an oval gauge draws its background, each scale's ticks and labels, its pointers turned to their
// values and its foreground, raising a prepaint event before each; interactive pointers follow the mouse.
// Angles are in degrees, clockwise from the positive x axis.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using MindFusion.Drawing;

namespace MindFusion.Gauges
{
	/// <summary>A collection that tells its owner of each item added.</summary>
	public class GaugeCollection<T> : Collection<T>
	{
		private readonly Action<T> added;

		internal GaugeCollection(Action<T> added) { this.added = added; }

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			added(item);
		}
	}

	public abstract class BaseGauge
	{
		/// <summary>The gauge's size in the units of the surface it is drawn on.</summary>
		public Size Size { get; set; }

		/// <summary>Raised when the gauge needs to be drawn again.</summary>
		public event EventHandler Invalidated;

		public void Invalidate() => Invalidated?.Invoke(this, EventArgs.Empty);

		/// <summary>Draws the gauge with its top left at the graphics' origin.</summary>
		public abstract void Draw(IGraphics graphics);

		public abstract void ProcessMouseDown(float x, float y);
		public abstract void ProcessMouseMove(float x, float y);
		public abstract void ProcessMouseUp(float x, float y);
	}

	public class OvalGauge : BaseGauge
	{
		private Pointer dragged;
		private bool moved;

		public OvalGauge()
		{
			Scales = new GaugeCollection<OvalScale>(s => { s.Gauge = this; Invalidate(); });
		}

		public GaugeCollection<OvalScale> Scales { get; }

		public event EventHandler<PrepaintEventArgs> PrepaintBackground;
		public event EventHandler<PrepaintEventArgs> PrepaintForeground;
		public event EventHandler<PrepaintEventArgs> PrepaintPointer;

		internal PointF Center => new PointF(Size.Width / 2f, Size.Height / 2f);
		internal float Side => Math.Min(Size.Width, Size.Height);

		public override void Draw(IGraphics graphics)
		{
			var g = new LocalGraphics(graphics);
			var whole = new SizeF(Size.Width, Size.Height);
			Prepaint(PrepaintBackground, g, new Ellipse { Fill = new LinearGradientBrush(Color.White, Color.Silver, 90), Stroke = new MindFusion.Drawing.Pen(Color.DimGray, 0) }, whole);
			foreach (OvalScale scale in Scales)
				scale.Draw(g);
			foreach (OvalScale scale in Scales)
				foreach (Pointer pointer in scale.Pointers)
				{
					var size = new SizeF(scale.Resolve(pointer.PointerWidth), scale.Resolve(pointer.PointerHeight));
					var state = g.Save();
					g.TranslateTransform(Center.X, Center.Y);
					g.RotateTransform(scale.ValueToAngle(pointer.Value));
					g.TranslateTransform(-size.Width / 2, -size.Height / 2);
					// The default pointer is a needle from the centre to the element's right edge.
					Prepaint(PrepaintPointer, g, new RectangleElement { Fill = new MindFusion.Drawing.SolidBrush(Color.DarkRed), Margin = new Thickness(0.5f, 0.47f, 0, 0.47f) }, size);
					g.Restore(state);
				}
			Prepaint(PrepaintForeground, g, new Ellipse { Stroke = new MindFusion.Drawing.Pen(Color.DimGray, 0) }, whole);
		}

		private void Prepaint(EventHandler<PrepaintEventArgs> handler, IGraphics g, VisualElement element, SizeF size)
		{
			element.RenderSize = size;
			var e = new PrepaintEventArgs(g, element);
			handler?.Invoke(this, e);
			if (!e.CancelDefaultPainting)
				e.PaintVisualElement(element, size);
		}

		/// <summary>A press on an interactive pointer takes it for dragging.</summary>
		public override void ProcessMouseDown(float x, float y)
		{
			dragged = null;
			moved = false;
			foreach (OvalScale scale in Scales)
				foreach (Pointer pointer in scale.Pointers)
					if (pointer.IsInteractive && scale.PointerContains(pointer, x, y))
						dragged = pointer;
		}

		/// <summary>The dragged pointer takes the value at the mouse's angle.</summary>
		public override void ProcessMouseMove(float x, float y)
		{
			if (dragged == null)
				return;
			moved = true;
			dragged.Value = dragged.Scale.AngleToValue(x, y, dragged.IsDiscrete);
		}

		/// <summary>A click without a drag steps a discrete pointer to its next value, after the last back to the first.</summary>
		public override void ProcessMouseUp(float x, float y)
		{
			if (dragged != null && !moved && dragged.IsDiscrete)
			{
				OvalScale scale = dragged.Scale;
				float next = (float)Math.Round(dragged.Value) + 1;
				dragged.Value = next > scale.MaxValue ? scale.MinValue : next;
			}
			dragged = null;
		}
	}

	public class TickSettings
	{
		internal TickSettings(int count, bool showLabels) { Count = count; ShowLabels = showLabels; }

		/// <summary>Major ticks: how many along the scale (a lone one stands mid-scale and reads the first
		/// pointer's value). Middle and minor ticks: how many between two ticks of the level above.</summary>
		public int Count { get; set; }
		public bool ShowTicks { get; set; } = true;
		public bool ShowLabels { get; set; }
		public TickShape TickShape { get; set; }
		public MindFusion.Drawing.Brush Fill { get; set; } = new MindFusion.Drawing.SolidBrush(Color.Black);
		public MindFusion.Drawing.Pen Stroke { get; set; }
		/// <summary>The tick's length along the radius, inwards from the scale's edge.</summary>
		public Length TickWidth { get; set; } = new Length(8, LengthType.Relative);
		public Length TickHeight { get; set; } = new Length(1, LengthType.Relative);
		/// <summary>Labels are written with the tick fill; the offset is towards the centre.</summary>
		public Length LabelOffset { get; set; } = new Length(-15, LengthType.Relative);
		public Length FontSize { get; set; } = new Length(15, LengthType.Relative);
		public Alignment LabelAlignment { get; set; }
		public LabelRotation LabelRotation { get; set; }
	}

	public class MajorTickSettings : TickSettings { internal MajorTickSettings() : base(5, true) { } }
	public class MiddleTickSettings : TickSettings { internal MiddleTickSettings() : base(1, false) { } }
	public class MinorTickSettings : TickSettings { internal MinorTickSettings() : base(1, false) { } }

	public class OvalScale
	{
		public OvalScale()
		{
			Pointers = new GaugeCollection<Pointer>(p => { p.Scale = this; Gauge?.Invalidate(); });
		}

		internal OvalGauge Gauge { get; set; }

		public GaugeCollection<Pointer> Pointers { get; }
		public float ScaleRelativeRadius { get; set; } = 0.45f;
		public MindFusion.Drawing.Pen Stroke { get; set; }
		public MindFusion.Drawing.Brush Fill { get; set; }
		public float StartAngle { get; set; } = 135;
		public float EndAngle { get; set; } = 405;
		public float MinValue { get; set; }
		public float MaxValue { get; set; } = 100;
		public MajorTickSettings MajorTickSettings { get; } = new MajorTickSettings();
		public MiddleTickSettings MiddleTickSettings { get; } = new MiddleTickSettings();
		public MinorTickSettings MinorTickSettings { get; } = new MinorTickSettings();

		/// <summary>Lets the application change a label's text.</summary>
		public event EventHandler<QueryLabelValueEventArgs> QueryLabelValue;

		private float Radius => ScaleRelativeRadius * Gauge.Side;

		internal float Resolve(Length length) => length.Resolve(Radius, Gauge.Side);

		internal float ValueToAngle(float value) =>
			StartAngle + (MaxValue == MinValue ? 0 : (value - MinValue) / (MaxValue - MinValue)) * (EndAngle - StartAngle);

		internal float AngleToValue(float x, float y, bool discrete)
		{
			PointF c = Gauge.Center;
			double angle = Math.Atan2(y - c.Y, x - c.X) * 180 / Math.PI;
			double sweep = EndAngle - StartAngle;
			double d = ((angle - StartAngle) % 360 + 360) % 360;
			// Outside the scale's arc the nearer end is taken.
			if (d > sweep)
				d = d - sweep < 360 - d ? sweep : 0;
			float value = MinValue + (float)(sweep == 0 ? 0 : d / sweep) * (MaxValue - MinValue);
			return discrete ? (float)Math.Round(value) : value;
		}

		internal bool PointerContains(Pointer pointer, float x, float y)
		{
			PointF c = Gauge.Center;
			double a = ValueToAngle(pointer.Value) * Math.PI / 180;
			double dx = x - c.X, dy = y - c.Y;
			double px = dx * Math.Cos(a) + dy * Math.Sin(a), py = -dx * Math.Sin(a) + dy * Math.Cos(a);
			return Math.Abs(px) <= Resolve(pointer.PointerWidth) / 2 && Math.Abs(py) <= Resolve(pointer.PointerHeight) / 2;
		}

		internal void Draw(IGraphics g)
		{
			float r = Radius;
			PointF c = Gauge.Center;
			if (Stroke != null)
				using (System.Drawing.Pen pen = Stroke.CreateGdiPen(g))
					g.DrawArc(pen, c.X - r, c.Y - r, 2 * r, 2 * r, StartAngle, EndAngle - StartAngle);

			TickSettings major = MajorTickSettings, middle = MiddleTickSettings, minor = MinorTickSettings;
			if (major.Count == 1)
			{
				float value = Pointers.Count > 0 ? Pointers[0].Value : MinValue;
				DrawTick(g, major, (StartAngle + EndAngle) / 2, value);
				return;
			}
			int steps = (middle.Count + 1) * (minor.Count + 1);
			for (int i = 0; i < major.Count; i++)
			{
				float value = MinValue + i * (MaxValue - MinValue) / (major.Count - 1);
				DrawTick(g, major, ValueToAngle(value), value);
				for (int j = 1; i < major.Count - 1 && j < steps; j++)
				{
					float v = value + j * (MaxValue - MinValue) / (major.Count - 1) / steps;
					DrawTick(g, j % (minor.Count + 1) == 0 ? middle : minor, ValueToAngle(v), v);
				}
			}
		}

		private void DrawTick(IGraphics g, TickSettings settings, float angle, float value)
		{
			PointF c = Gauge.Center;
			float r = Radius, w = Resolve(settings.TickWidth), h = Resolve(settings.TickHeight);
			var state = g.Save();
			g.TranslateTransform(c.X, c.Y);
			g.RotateTransform(angle);
			if (settings.ShowTicks)
			{
				var tick = new RectangleF(r - w, -h / 2, w, h);
				if (settings.TickShape == TickShape.Rectangle && settings.Fill != null)
					using (System.Drawing.Brush brush = settings.Fill.CreateGdiBrush(tick))
						g.FillRectangle(brush, tick);
				if (settings.Stroke != null)
					using (System.Drawing.Pen pen = settings.Stroke.CreateGdiPen(g))
					{
						if (settings.TickShape == TickShape.ShortLine)
							g.DrawLine(pen, r - w, 0, r, 0);
						else
							g.DrawRectangle(pen, tick.X, tick.Y, tick.Width, tick.Height);
					}
			}
			if (settings.ShowLabels)
			{
				var e = new QueryLabelValueEventArgs(value, value.ToString("0.##", CultureInfo.CurrentCulture));
				QueryLabelValue?.Invoke(this, e);
				if (!string.IsNullOrEmpty(e.NewValue))
				{
					g.TranslateTransform(r - Resolve(settings.LabelOffset), 0);
					g.RotateTransform(settings.LabelRotation == LabelRotation.AlignedInward ? 90 : -angle);
					using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(0.1f, Resolve(settings.FontSize)), GraphicsUnit.World))
					using (System.Drawing.Brush brush = (settings.Fill ?? new MindFusion.Drawing.SolidBrush(Color.Black)).CreateGdiBrush(RectangleF.Empty))
					{
						var format = new StringFormat { Alignment = StringAlignment.Center,
							LineAlignment = settings.LabelAlignment == Alignment.TopCenter ? StringAlignment.Near : StringAlignment.Center };
						g.DrawString(e.NewValue, font, brush, PointF.Empty, format);
					}
				}
			}
			g.Restore(state);
		}
	}

	public class Pointer
	{
		private float value;

		internal OvalScale Scale { get; set; }

		public bool IsInteractive { get; set; }
		/// <summary>Whether the pointer stops only at whole values.</summary>
		public bool IsDiscrete { get; set; }
		public Length PointerWidth { get; set; } = new Length(100, LengthType.Relative);
		public Length PointerHeight { get; set; } = new Length(100, LengthType.Relative);

		public event EventHandler<ValueChangedEventArgs<float>> ValueChanged;

		public float Value
		{
			get { return value; }
			set
			{
				if (this.value == value)
					return;
				float old = this.value;
				this.value = value;
				ValueChanged?.Invoke(this, new ValueChangedEventArgs<float>(old, value));
				Scale?.Gauge?.Invalidate();
			}
		}
	}
}
