using MindFusion.Diagramming;
using System.Drawing;
using MindFusion.Diagramming.Components;
using MindFusion.Gauges;
using D2D = System.Drawing.Drawing2D;
using MindFusion.Drawing;

namespace MindFusion.Pack.WinForms.Samples.CS.DiagramComponents
{
	/// <summary>
	/// A MindFusion.Diagramming component that draws a MindFusion.Gauges gauge.
	/// </summary>
	public class GaugeComponent : ComponentBase
	{
		/// <summary>
		/// Assigns value to the Gauge property.
		/// </summary>
		private BaseGauge gauge;
		/// <summary>
		/// True only between a mouse-down that reached a gauge and the next mouse-up. It gates move
		/// forwarding so hovering never drags the pointer.
		/// </summary>
		private bool isMouseDown;

		/// <summary>
		/// Initializing constructor.
		/// </summary>
		public GaugeComponent()
		{
			IsInteractive = true;
		}

		/// <summary>
		/// Draws the node inside a Graphics object.
		/// </summary>
		/// <param name="graphics">The Graphics to draw in.</param>
		/// <param name="options">Options used to control the rendering.</param>
		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			base.Draw(graphics, options);

			if (gauge != null)
			{
				// Drawing is skipped when either side is 2 units or less.
				if (Bounds.Width > 2)
					if (Bounds.Height > 2)
					{
						// Save graphics state
						D2D.GraphicsState save = graphics.Save();
						// The gauge draws from its own origin, so shift to the component's corner.
						// Restoring the saved state afterwards leaves the diagram's transform
						// untouched.
						graphics.TranslateTransform(Bounds.X, Bounds.Y);

						gauge.Draw(graphics);

						// Restore graphics state
						graphics.Restore(save);
					}
			}
		}


		private void OnGaugeInvalidated(object sender, System.EventArgs e)
		{
			RefreshGauge();
		}

		/// <summary>
		/// Gets the size of the component compatible with the specified available size.
		/// </summary>
		/// <param name="availableSize">The available size.</param>
		/// <param name="graphics">The Graphics to draw in.</param>
		/// <returns>The desired size.</returns>
		public override SizeF GetDesiredSize(SizeF availableSize, IGraphics graphics)
		{
			// Fixed 20 by 20 whatever space is offered; the real size comes from
			// ArrangeComponents.
			return new SizeF(20, 20);
		}

		/// <summary>
		/// Positions the contained components on their final positions. 
		/// </summary>
		/// <param name="availableSpace">The bounds of the component.</param>
		/// <param name="graphics">The Graphics to draw in.</param>
		public override void ArrangeComponents(RectangleF availableSpace, IGraphics graphics)
		{
			// Keep the gauge size in step with the arranged space. The int cast truncates, so a
			// width of 49.8 becomes 49.
			if (gauge != null)
				gauge.Size = new Size((int)availableSpace.Width, (int)availableSpace.Height);

			base.ArrangeComponents(availableSpace, graphics);
		}

		/// <summary>
		/// Gets the cursor to display when the mouse is over the component.
		/// </summary>
		/// <param name="point">The position of the cursor.</param>
		/// <returns>The cursor hint.</returns>
		public override CursorHint GetCursor(PointF point)
		{
			return CursorHint.Default;
		}

		/// <summary>
		/// called when a mouse-down event occurs.
		/// </summary>
		/// <param name="point">The position of the cursor.</param>
		public override void OnMouseDown(PointF point)
		{
			base.OnMouseDown(point);

			if(gauge != null)
			{
				// The gauge hit-tests in component-local coordinates, not diagram coordinates.
				var loc = ToLocal(point);
				
				gauge.ProcessMouseDown(loc.X, loc.Y);
				isMouseDown = true;
			}
		}

		/// <summary>
		/// called when a mouse-move event occurs.
		/// </summary>
		/// <param name="point">The position of the cursor.</param>
		public override void OnMouseMove(PointF point)
		{
			base.OnMouseMove(point);

			if(isMouseDown && gauge != null)
			{
				var loc = ToLocal(point);

				gauge.ProcessMouseMove(loc.X, loc.Y);
			}
		}

		/// <summary>
		/// called when a mouse-up event occurs.
		/// </summary>
		/// <param name="point">The position of the cursor.</param>
		public override void OnMouseUp(PointF point)
		{
			base.OnMouseUp(point);

			if(isMouseDown)
			{
				if(gauge != null)
				{
					var loc = ToLocal(point);

					gauge.ProcessMouseUp(loc.X, loc.Y);
				}

				// Cleared even if the gauge was removed during the drag, so the next move is not
				// forwarded.
				isMouseDown = false;
			}
		}

		public void RefreshGauge()
		{
			Invalidate();
		}

		/// <summary>
		/// Gets or sets the displayed gauge object.
		/// </summary>
		public BaseGauge Gauge
		{
			get { return gauge; }
			set
			{
				// Unhook the old gauge first so its invalidations stop redrawing this component.
				if (gauge != null)
					gauge.Invalidated -= new System.EventHandler(OnGaugeInvalidated);

				gauge = value;
				if (gauge != null)
					gauge.Size = new Size((int)Bounds.Width, (int)Bounds.Height);

				if (gauge != null)
					gauge.Invalidated += new System.EventHandler(OnGaugeInvalidated);

				// Redraws even when the new value is null, so a removed gauge disappears.
				RefreshGauge();
			}
		}
	}
}
