using MindFusion.Diagramming;
using MindFusion.Gauges;
using DFB = System.Drawing;
using D2D = System.Drawing.Drawing2D;
using MindFusion.Drawing;

namespace MindFusion.Pack.WinForms.Samples.CS.DiagramComponents
{
	/// <summary>
	///  A MindFusion.Diagramming component that draws the knob.
	/// </summary>
	public class KnobComponent : GaugeComponent
	{
		/// <summary>
		/// Assigns value to the OuterBrush property.
		/// </summary>
		private Brush outerBrush;

		/// <summary>
		/// Assigns value to the InnerBrush property.
		/// </summary>
		private Brush innerBrush;

		/// <summary>
		/// Assigns value to the Pen property.
		/// </summary>
		private Pen pen;

		/// <summary>
		/// Assigns value to the ActiveBrush property.
		/// </summary>
		private Brush activeBrush;


		/// <summary>
		/// Raised when the value of the gauge changes.
		/// </summary>
		public event System.EventHandler<ValueChangedEventArgs<float>> ValueChanged;

		/// <summary>
		/// Initializing constructor.
		/// </summary>
		public KnobComponent()
		{
			var g = new OvalGauge();
			g.PrepaintBackground += OnGaugePrepaintBackground;
			g.PrepaintForeground += OnGaugePrepaintForeground;
			g.PrepaintPointer += OnGaugePrepaintPointer; // pointer is the green circle

			var mainScale = new OvalScale();
			// Scale radius is 0.45 of the gauge size.
			mainScale.ScaleRelativeRadius = 0.45f;
			// Transparent stroke and fill keep the scale band itself invisible, so only ticks and
			// labels show.
			mainScale.Stroke = new Pen(DFB.Color.Transparent);
			mainScale.Fill = new SolidBrush(DFB.Color.Transparent);
			g.Scales.Add(mainScale);

			var majorTicks = mainScale.MajorTickSettings;
			majorTicks.Count = 5;
			majorTicks.LabelAlignment = Alignment.Center;
			majorTicks.LabelRotation = LabelRotation.None;
			majorTicks.LabelOffset = new Length(-20, LengthType.Data);
			majorTicks.FontSize = new Length(20, LengthType.Data);
			majorTicks.TickShape = TickShape.Rectangle;
			majorTicks.Fill = new SolidBrush(DFB.Color.Black);
			majorTicks.Stroke = new Pen(DFB.Color.FromArgb(13, 130, 192));
			majorTicks.TickWidth = new Length(10, LengthType.Data);
			majorTicks.TickHeight = new Length(1, LengthType.Data);

			var mediumTicks = mainScale.MiddleTickSettings;
			mediumTicks.ShowLabels = false;
			mediumTicks.TickShape = TickShape.Rectangle;
			mediumTicks.Fill = new SolidBrush(DFB.Color.Black);
			mediumTicks.Stroke = new Pen(DFB.Color.FromArgb(13, 130, 192));
			mediumTicks.TickWidth = new Length(10, LengthType.Data);
			mediumTicks.TickHeight = new Length(1, LengthType.Data);
   
   			var minorTicks = mainScale.MinorTickSettings;
			minorTicks.ShowTicks = true;
			minorTicks.TickShape = TickShape.Rectangle;
			minorTicks.Fill = new SolidBrush(DFB.Color.Black);
			minorTicks.Stroke = new Pen(DFB.Color.FromArgb(13, 130, 192));
			minorTicks.TickWidth = new Length(10, LengthType.Data);
			minorTicks.TickHeight = new Length(1, LengthType.Data);


			var pointer = new Pointer();
			// Interactive, so mouse drags forwarded by GaugeComponent move it and raise
			// ValueChanged.
			pointer.IsInteractive = true;
			pointer.PointerWidth = new Length(165, LengthType.Data);
			pointer.PointerHeight = new Length(165, LengthType.Data);
			pointer.ValueChanged += OnPointerValueChanged;
			mainScale.Pointers.Add(pointer);


			this.outerBrush = new LinearGradientBrush(
				DFB.Color.FromArgb(254, 254, 254),
				DFB.Color.FromArgb(206, 206, 206), 90);
				
			this.innerBrush = new SolidBrush(DFB.Color.FromArgb(230, 230, 230));
			this.pen = new Pen(DFB.Color.FromArgb(13, 130, 192), 0.0f);
			this.activeBrush = new LinearGradientBrush(
				DFB.Color.FromArgb(148, 229, 105),
				DFB.Color.FromArgb(225, 248, 213),
				-90);

			// Assigned last, once scale and handlers exist. The setter sizes the gauge to the
			// current bounds and subscribes to its invalidation.
			this.Gauge = g;
		}

		private void OnGaugePrepaintBackground(object sender, PrepaintEventArgs e)
		{
			// Default background painting is cancelled, so the node's border fill shows through.
			e.CancelDefaultPainting = true;
		}

		private void OnGaugePrepaintForeground(object sender, PrepaintEventArgs e)
		{
			e.CancelDefaultPainting = true;
		}

		private void OnGaugePrepaintPointer(object sender, PrepaintEventArgs e)
		{
			e.CancelDefaultPainting = true;

			D2D.Matrix t = e.Graphics.Transform;
			// Recover the rotation angle: Elements[0] is the cosine and Acos yields only 0 to 180.
			// A negative Elements[1] (sine) selects the other half, e.g. Acos 90 becomes 270. This
			// holds only for an unscaled rotation.
			float angle = (float)(System.Math.Acos(t.Elements[0]) * 180 / System.Math.PI);
			if (t.Elements[1] < 0)
				angle = 360 - angle;

			D2D.GraphicsState state = e.Graphics.Save();
			e.Graphics.TranslateTransform(e.Element.RenderSize.Width / 2, e.Element.RenderSize.Height / 2);
			// Undo the rotation about the centre so the outer and inner circles, and their
			// gradient, stay fixed while the value turns.
			e.Graphics.RotateTransform(-angle);
			e.Graphics.TranslateTransform(-e.Element.RenderSize.Width / 2, -e.Element.RenderSize.Height / 2);

			var outerCircle = new Ellipse();
			outerCircle.Fill = outerBrush;
			outerCircle.Stroke = pen;
			e.PaintVisualElement(outerCircle, e.Element.RenderSize);

			var innerCircle = new Ellipse();
			innerCircle.Fill = innerBrush;
			innerCircle.Stroke = pen;
			// Margin as a fraction of the size: the inner circle is inset by 0.15 on every side.
			innerCircle.Margin = new Thickness(0.15f);
			e.PaintVisualElement(innerCircle, e.Element.RenderSize);

			// Restored before the small circle, so that circle is drawn with the pointer's
			// rotation and marks the current value.
			e.Graphics.Restore(state);

			var actCircle = new Ellipse();
			actCircle.Fill = activeBrush;
			actCircle.Stroke = pen;
			// Left 0.85 with top and bottom 0.425 leaves a circle 0.15 across, at the right edge
			// and vertically centred, before rotation.
			actCircle.Margin = new Thickness(0.85f, 0.425f, 0, 0.425f);
			e.PaintVisualElement(actCircle, e.Element.RenderSize);
		}

		private void OnPointerValueChanged(object sender, ValueChangedEventArgs<float> e)
		{
			// Re-raised with this component as sender instead of the pointer.
			OnValueChanged(new ValueChangedEventArgs<float>(e.OldValue, e.NewValue));
		}

		/// <summary>
		/// Raises the ValueChanged event.
		/// </summary>
		/// <param name="e">Provides data for the event.</param>
		protected virtual void OnValueChanged(
			ValueChangedEventArgs<float> e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		/// <summary>
		/// Gets or sets the brush used to fill the outer circle.
		/// </summary>
		public Brush OuterBrush
		{
			get { return this.outerBrush; }
			// These setters do not invalidate; a new brush or pen shows on the next redraw.
			set { this.outerBrush = value; }
		}

		/// <summary>
		/// Gets or sets the brush used to fill the inner circle.
		/// </summary>
		public Brush InnerBrush
		{
			get { return this.innerBrush; }
			set { this.innerBrush = value; }
		}

		/// <summary>
		/// Gets or sets the pen with which to outline entities.
		/// </summary>
		public Pen Pen
		{
			get { return this.pen; }
			set { this.pen = value; }
		}

		/// <summary>
		/// Gets or sets the active value brush.
		/// </summary>
		public Brush ActiveBrush
		{
			get { return this.activeBrush; }
			set { this.activeBrush = value; }
		}
	}
}
