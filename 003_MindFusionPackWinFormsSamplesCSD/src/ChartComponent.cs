using System;
using MindFusion.Diagramming;
using MindFusion.Charting;
using MindFusion.Charting.Components;
using MindFusion.Diagramming.Components;
using D2D = System.Drawing.Drawing2D;
using MindFusion.Drawing;
using Theme = MindFusion.Charting.Theme;

namespace MindFusion.Pack.WinForms.Samples.CS.DiagramComponents
{
	/// <summary>
	/// A component that draws a chart, through the MindFusion.Chart API.
	/// </summary>
	public class ChartComponent : ComponentBase
	{
		/// <summary>
		/// Assigns value to the Chart property.
		/// </summary>
		private Panel chart;

		/// <summary>
		/// Assigns value to the Theme property.
		/// </summary>
		private Theme theme;

		public ChartComponent()
		{
		}

		public override void Draw(
			IGraphics graphics,
			MindFusion.Diagramming.RenderOptions options)
		{
			base.Draw(graphics, options);

			// Nothing to draw until a chart is assigned.
			if (chart == null)
			{
				return;
			}

			// Save graphics state
			D2D.GraphicsState save = graphics.Save();
			// Shift the origin to the component's top-left so the chart lays out from 0,0. The
			// render context below uses a rectangle relative to that corner.
			graphics.TranslateTransform(Bounds.Left, Bounds.Top);

			float width = Math.Max(1, Bounds.Width);
			float height = Math.Max(1, Bounds.Height);

			// Setup rendering parameters
			graphics.SmoothingMode = D2D.SmoothingMode.AntiAlias;
			RenderContext context = new RenderContext(
				new RectD(0, 0, Bounds.Width, Bounds.Height),
				theme);
			// The context paints onto the diagram's graphics, so chart output lands in this node.
			context.Graphics = graphics;

			// Get the first plot in the chart.
			Plot2D plot = chart.Children.Count > 0 ?
				chart.Children[0] as Plot2D : null;

			// Setup the series renderers
			if (plot != null)
			{
				// Order matters: data ranges are measured before Measure and Arrange, and adjusted
				// only after Arrange has given the plot its final size.
				plot.StartMeasureData(context);
				plot.MeasureDataRanges(context);
			}

			// Setup chart layout
			chart.Measure(Bounds.Width, Bounds.Height, context);
			chart.Arrange(0, 0, Bounds.Width, Bounds.Height, context);

			if (plot != null)
			{
				plot.AdjustDataRanges(context);
			}

			// Draw the chart.
			chart.Draw(context);

			// Restore graphics state
			graphics.Restore(save);
		}

		/// <summary>
		/// Gets or sets the chart.
		/// </summary>
		public Panel Chart
		{
			get { return chart; }
			set
			{
				chart = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the chart theme.
		/// </summary>
		public Theme Theme
		{
			get { return theme; }
			set 
			{
				theme = value;
				Invalidate();	
			}
		}

	}
}
