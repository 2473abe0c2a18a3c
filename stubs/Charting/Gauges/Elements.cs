// Stand-in for the gauge library's visual elements and their argument types, written from part 003's
// calls: elements fill their render size less a margin given in fractions of that size.
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Gauges
{
	public enum LengthType { Relative, Data }
	public enum TickShape { Rectangle, ShortLine }
	public enum Alignment { Center, TopCenter }
	public enum LabelRotation { None, AlignedInward }

	/// <summary>Relative: percent of the scale's radius. Data: the gauge spans -100 to 100 from its centre.</summary>
	public struct Length
	{
		public Length(float value, LengthType type) { Value = value; Type = type; }

		public float Value { get; set; }
		public LengthType Type { get; set; }

		internal float Resolve(float radius, float gaugeSize) =>
			Type == LengthType.Relative ? Value * radius / 100 : Value * gaugeSize / 200;
	}

	/// <summary>Margins as fractions of an element's render size.</summary>
	public struct Thickness
	{
		public Thickness(float all) : this(all, all, all, all) { }
		public Thickness(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
	}

	public abstract class VisualElement
	{
		public MindFusion.Drawing.Brush Fill { get; set; }
		public MindFusion.Drawing.Pen Stroke { get; set; }
		public Thickness Margin { get; set; }

		/// <summary>The size the element is painted at, set by the gauge before the prepaint events.</summary>
		public SizeF RenderSize { get; internal set; }

		internal void Paint(IGraphics graphics, SizeF size)
		{
			var r = RectangleF.FromLTRB(Margin.Left * size.Width, Margin.Top * size.Height,
				size.Width - Margin.Right * size.Width, size.Height - Margin.Bottom * size.Height);
			if (Fill != null)
				using (System.Drawing.Brush brush = Fill.CreateGdiBrush(r))
					FillShape(graphics, brush, r);
			if (Stroke != null)
				using (System.Drawing.Pen pen = Stroke.CreateGdiPen(graphics))
					OutlineShape(graphics, pen, r);
		}

		protected abstract void FillShape(IGraphics graphics, System.Drawing.Brush brush, RectangleF r);
		protected abstract void OutlineShape(IGraphics graphics, System.Drawing.Pen pen, RectangleF r);
	}

	public class Ellipse : VisualElement
	{
		protected override void FillShape(IGraphics graphics, System.Drawing.Brush brush, RectangleF r) => graphics.FillEllipse(brush, r);
		protected override void OutlineShape(IGraphics graphics, System.Drawing.Pen pen, RectangleF r) => graphics.DrawEllipse(pen, r);
	}

	public class RectangleElement : VisualElement
	{
		protected override void FillShape(IGraphics graphics, System.Drawing.Brush brush, RectangleF r) => graphics.FillRectangle(brush, r);
		protected override void OutlineShape(IGraphics graphics, System.Drawing.Pen pen, RectangleF r) => graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
	}

	/// <summary>Raised before a part of the gauge is painted; the handler may paint it itself and cancel the default.</summary>
	public class PrepaintEventArgs : EventArgs
	{
		internal PrepaintEventArgs(IGraphics graphics, VisualElement element) { Graphics = graphics; Element = element; }

		/// <summary>The graphics with the element's origin and rotation as its transform.</summary>
		public IGraphics Graphics { get; }
		public VisualElement Element { get; }
		public bool CancelDefaultPainting { get; set; }

		public void PaintVisualElement(VisualElement element, SizeF size) => element.Paint(Graphics, size);
	}

	public class QueryLabelValueEventArgs : EventArgs
	{
		internal QueryLabelValueEventArgs(float value, string text) { CalculatedLabelValue = value; NewValue = text; }

		public float CalculatedLabelValue { get; }
		/// <summary>The text shown; starts as the formatted value.</summary>
		public string NewValue { get; set; }
	}

	public class ValueChangedEventArgs<T> : EventArgs
	{
		public ValueChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }

		public T OldValue { get; }
		public T NewValue { get; }
	}
}
