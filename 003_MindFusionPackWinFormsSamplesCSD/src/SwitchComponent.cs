using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using MindFusion.Diagramming;
using MindFusion.Gauges;
using MindFusion.Drawing;
using MindFusion.Diagramming.Layout;

using Brush = MindFusion.Drawing.Brush;
using Pen = MindFusion.Drawing.Pen;
using SolidBrush = MindFusion.Drawing.SolidBrush;
using LinearGradientBrush = MindFusion.Drawing.LinearGradientBrush;

namespace MindFusion.Pack.WinForms.Samples.CS.DiagramComponents
{
	/// <summary>
	/// The SwitchComponent is a Digram Component that can be used as a replacement for the CheckBox item
	/// It contains two visual elements: A round switch that can be pressed and a label that reflects
	/// the state of the switch. It can be switched on or off either by clicking on it or by editing its Value property
	/// (0 - off, 1 - on)
	/// </summary>
	public class SwitchComponent : GaugeComponent
	{
		// Constructor
		// Initializes the Gauge and sets default values
		public SwitchComponent() : base()
		{			
			OvalGauge gauge = new OvalGauge();

			// Attach handlers to hook the painting process
			gauge.PrepaintBackground += OnGaugePrepaintBackground;
			gauge.PrepaintForeground += OnGaugePrepaintForeground;
			gauge.PrepaintPointer += OnGaugePrepaintPointer;

			// A scale is required to define the pointer range
			OvalScale scale = new OvalScale();
			// With only 0 and 1 on the scale, these angles place Off at 225 and On at 315 degrees,
			// 90 degrees apart.
			scale.StartAngle = 225;
			scale.EndAngle = 315;
			scale.MinValue = 0;
			scale.MaxValue = 1;
			scale.ScaleRelativeRadius = 0.45f;
			scale.Stroke = new Pen(Color.Transparent);
			scale.Fill = new SolidBrush(Color.Transparent);

			// Attach handler to dicover label values
			scale.QueryLabelValue += OnGaugeQueryLabelValue;
			gauge.Scales.Add(scale);

			// Setup visuals to represent different parts of the scale
			// A major tick is placed at the bottom, it will be replaced by the Off/On label
			MajorTickSettings lblSet = scale.MajorTickSettings;
			// A single major tick gives one label, which OnGaugeQueryLabelValue turns into Off or
			// On.
			lblSet.Count = 1;
			lblSet.TickShape = TickShape.ShortLine;
			lblSet.FontSize = new Length(20, LengthType.Relative);
			lblSet.LabelAlignment = Alignment.TopCenter;
			lblSet.LabelRotation = LabelRotation.AlignedInward;
			lblSet.LabelOffset = new Length(-20, LengthType.Relative);
			lblSet.Fill = new SolidBrush(Color.Black);
			lblSet.Stroke = new Pen(Color.FromArgb(0x0d, 0x82, 0xc0));

			// The tick is drawn as a short straight line next to the label
			lblSet.TickWidth = new Length(10, LengthType.Relative);
			lblSet.TickHeight = new Length(1, LengthType.Relative);
			
			// Ensure that scale elements that may be part of the standard gauge implementation are not shown
			scale.MiddleTickSettings.ShowTicks = false;
			scale.MinorTickSettings.ShowLabels = false;

			// Add a 2-way-interactive pointer
			Pointer ptr = new Pointer();
			ptr.PointerWidth = new Length(165, LengthType.Relative);
			ptr.PointerHeight = new Length(165, LengthType.Relative);
			// Discrete values keep the pointer at 0 or 1, so the value is read as a plain off/on
			// state.
			ptr.IsDiscrete = true;
			ptr.IsInteractive = true;

			// Attach handler - this will raise the ValueCahnged event for the component
			ptr.ValueChanged += OnPointerValueChanged;
			scale.Pointers.Add(ptr);

			// Default settings
			outerBrush = new LinearGradientBrush(Color.FromArgb(254, 254, 254), Color.FromArgb(206, 206, 206), 90);
			innerBrush = new SolidBrush(Color.FromArgb(230, 230, 230));
			pen = new Pen(Color.FromArgb(0x0d, 0x82, 0xc0), 0);
			// activeBrush is stored and exposed through ActiveBrush, but the painting code here
			// never reads it.
			activeBrush = new LinearGradientBrush(Color.FromArgb(148, 229, 105), Color.FromArgb(225, 248, 213), -90);

			// The handlers above are attached before the gauge is assigned, so the first paint
			// already uses the custom drawing.
			Gauge = gauge;
		}

		/// <summary>
		/// Suppress the default background painting
		/// </summary>
		private void OnGaugePrepaintBackground(object sender, PrepaintEventArgs e)
		{
			e.CancelDefaultPainting = true;
		}

		/// <summary>
		/// Suppress the default foreground painting
		/// </summary>
		private void OnGaugePrepaintForeground(object sender, PrepaintEventArgs e)
		{
			e.CancelDefaultPainting = true;
		}

		/// <summary>
		/// Paint the switch in place of the pointer
		/// </summary>
		private void OnGaugePrepaintPointer(object sender, PrepaintEventArgs e)
		{
			e.CancelDefaultPainting = true;

			// The cast assumes Gauge is still the OvalGauge from the constructor, with one scale
			// and one pointer.
			OvalGauge gauge = Gauge as OvalGauge;
			float value = gauge.Scales[0].Pointers[0].Value;

			// Find the rotation applied to the pointer
			Matrix transform = e.Graphics.Transform;
			// The rotation is recovered from the first column of the transform: cos(angle) is
			// Elements[0] and the sign of sin(angle) is Elements[1], so a matrix with Elements[0]
			// = 0 and Elements[1] = -1 gives 90, then 270.
			float angle = (float)(Math.Acos(transform.Elements[0]) * 180 / Math.PI);
			if (transform.Elements[1] < 0)
				angle = 360 - angle;
			transform.Dispose();

			// Draw the outer ring without the pointer rotation
			GraphicsState state = e.Graphics.Save();
			// Rotating by -angle about the element centre cancels the pointer rotation, so the
			// outer ring is drawn upright whatever the value.
			e.Graphics.TranslateTransform(e.Element.RenderSize.Width / 2, e.Element.RenderSize.Height / 2);
			e.Graphics.RotateTransform(-angle);
			e.Graphics.TranslateTransform(-e.Element.RenderSize.Width / 2, -e.Element.RenderSize.Height / 2);

			Ellipse ring = new Ellipse();
			ring.Fill = outerBrush;
			ring.Stroke = pen;
			e.PaintVisualElement(ring, e.Element.RenderSize);

			// The saved state must be restored here so that the shadow and the bar below are drawn
			// with the pointer rotation and turn with the switch.
			e.Graphics.Restore(state);

			// Shadow that depends on the switch state
			RectangleElement shadow = new RectangleElement();
			// The gradient direction and the margins are mirrored between 0 and 1, so the shadow
			// falls on the opposite side in each state; any value other than 0 is drawn as On.
			shadow.Fill = new LinearGradientBrush(Color.FromArgb(0, Color.Black), Color.FromArgb(100, Color.Black), value == 0 ? 90 : -90);
			if (value == 0)
				shadow.Margin = new Thickness(0, 0.3f, 0, 0.6f);
			else
				shadow.Margin = new Thickness(0, 0.6f, 0, 0.3f);
			e.PaintVisualElement(shadow, e.Element.RenderSize);

			// The switch bar
			RectangleElement bar = new RectangleElement();
			bar.Fill = innerBrush;
			bar.Stroke = pen;
			// Negative left and right margins make the bar 5% wider than the element on each side,
			// so it reaches past the ring.
			bar.Margin = new Thickness(-0.05f, 0.4f, -0.05f, 0.4f);
			e.PaintVisualElement(bar, e.Element.RenderSize);
		}
		
		/// <summary>
		/// Supply hints to the Off/On label
		/// </summary>
		private void OnGaugeQueryLabelValue(object sender, QueryLabelValueEventArgs e)
		{
			// Any label value other than 0 or 1 gets an empty text and so shows nothing.
			if (e.CalculatedLabelValue == 0)
				e.NewValue = "Off";
			else if (e.CalculatedLabelValue == 1)
				e.NewValue = "On";
			else
				e.NewValue = "";
		}

		/// <summary>
		/// Attach handlers to the scale pointer value change to bubble the event through the component level
		/// </summary>
		private void OnPointerValueChanged(object sender, ValueChangedEventArgs<float> e)
		{
			// The event is raised again with this component as sender, so subscribers never see
			// the pointer itself.
			OnValueChanged(new ValueChangedEventArgs<float>(e.OldValue, e.NewValue));
		}

		/// <summary>
		/// Raise the ValueChanged event
		/// </summary>
		protected virtual void OnValueChanged(ValueChangedEventArgs<float> e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		// Editor-provided property
		public Brush OuterBrush
		{
			get { return outerBrush; }
			set { outerBrush = value; }
		}

		// Editor-provided property
		public Brush InnerBrush
		{
			get { return innerBrush; }
			set { innerBrush = value; }
		}

		// Editor-provided property
		public Pen Pen
		{
			get { return pen; }
			set { pen = value; }
		}

		// Editor-provided property
		public Brush ActiveBrush
		{
			get { return activeBrush; }
			set { activeBrush = value; }
		}

		/// <summary>
		/// Raised when the pointer value changes
		/// </summary>
		public event EventHandler<ValueChangedEventArgs<float>> ValueChanged;

		private Brush outerBrush, innerBrush;
		private Pen pen;
		private Brush activeBrush;		
	}
}
