// Stand-in for the chart library's plots, pie series and their rendering, written from part 003's
// calls: a polar plot draws its pie renderers' slices, each value's share of the circle, filled
// with the theme's series fills.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Charting.Components;
using MindFusion.Drawing;

namespace MindFusion.Charting
{
	public struct RectD
	{
		public RectD(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }

		public double X { get; set; }
		public double Y { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }
	}

	public class Theme
	{
		/// <summary>Per series, the fills of its elements (a pie's slices) in turn.</summary>
		public List<List<MindFusion.Drawing.Brush>> SeriesFills { get; set; }
		public List<List<MindFusion.Drawing.Brush>> SeriesStrokes { get; set; }
		public List<List<double>> SeriesStrokeThicknesses { get; set; }

		internal static T Pick<T>(List<List<T>> lists, int series, int index, T fallback)
		{
			if (lists == null || lists.Count == 0)
				return fallback;
			List<T> list = lists[series % lists.Count];
			return list == null || list.Count == 0 ? fallback : list[index % list.Count];
		}
	}

	public class RenderContext
	{
		public RenderContext(RectD clipRect, Theme theme) { ClipRect = clipRect; Theme = theme ?? new Theme(); }

		public RectD ClipRect { get; }
		public Theme Theme { get; }
		public IGraphics Graphics { get; set; }
	}

	public class PieSeries
	{
		public PieSeries(IList<double> values, IList<string> innerLabels, IList<string> outerLabels)
		{
			Values = values;
			InnerLabels = innerLabels;
			OuterLabels = outerLabels;
		}

		public IList<double> Values { get; }
		public IList<string> InnerLabels { get; }
		public IList<string> OuterLabels { get; }
	}

	public abstract class SeriesRenderer
	{
		internal abstract void Draw(RenderContext context, RectD area, int seriesIndex);
	}

	public class PieRenderer : SeriesRenderer
	{
		public PieRenderer(PieSeries series) { Series = series; }

		public PieSeries Series { get; }

		/// <summary>Slices clockwise from the top, each its value's share of the whole, in a circle centred in the area.</summary>
		internal override void Draw(RenderContext context, RectD area, int seriesIndex)
		{
			double total = 0;
			foreach (double v in Series.Values)
				total += Math.Max(0, v);
			float d = (float)Math.Min(area.Width, area.Height);
			if (total <= 0 || d <= 0)
				return;
			var circle = new RectangleF((float)(area.X + (area.Width - d) / 2), (float)(area.Y + (area.Height - d) / 2), d, d);
			float start = -90;
			for (int i = 0; i < Series.Values.Count; i++)
			{
				float sweep = (float)(Math.Max(0, Series.Values[i]) / total * 360);
				if (sweep <= 0)
					continue;
				using (var path = new GraphicsPath())
				{
					path.AddPie(circle.X, circle.Y, circle.Width, circle.Height, start, sweep);
					Theme theme = context.Theme;
					var fill = Theme.Pick(theme.SeriesFills, seriesIndex, i, new MindFusion.Drawing.SolidBrush(Color.LightGray));
					using (System.Drawing.Brush brush = fill.CreateGdiBrush(circle))
						context.Graphics.FillPath(brush, path);
					double thickness = Theme.Pick(theme.SeriesStrokeThicknesses, seriesIndex, i, 1.0);
					if (thickness > 0)
					{
						Color stroke = Theme.Pick(theme.SeriesStrokes, seriesIndex, i, new MindFusion.Drawing.SolidBrush(Color.White)).MainColor;
						using (var pen = new System.Drawing.Pen(stroke, (float)thickness))
							context.Graphics.DrawPath(pen, path);
					}
				}
				start += sweep;
			}
		}
	}

	public abstract class Plot : Component
	{
		public List<SeriesRenderer> SeriesRenderers { get; } = new List<SeriesRenderer>();

		/// <summary>Space kept free inside the plot's bounds.</summary>
		public double Padding { get; set; }

		protected RectD DrawArea => new RectD(ActualBounds.X + Padding, ActualBounds.Y + Padding,
			Math.Max(0, ActualBounds.Width - 2 * Padding), Math.Max(0, ActualBounds.Height - 2 * Padding));

		public override void Draw(RenderContext context)
		{
			for (int i = 0; i < SeriesRenderers.Count; i++)
				SeriesRenderers[i].Draw(context, DrawArea, i);
		}
	}

	/// <summary>A plot whose data range is measured from its series before layout and settled after it.</summary>
	public abstract class Plot2D : Plot
	{
		/// <summary>The smallest and largest value shown.</summary>
		public double MinValue { get; private set; }
		public double MaxValue { get; private set; }
		private bool measured;

		public virtual void StartMeasureData(RenderContext context)
		{
			measured = false;
			MinValue = MaxValue = 0;
		}

		public virtual void MeasureDataRanges(RenderContext context)
		{
			foreach (SeriesRenderer renderer in SeriesRenderers)
				if (renderer is PieRenderer pie)
					foreach (double v in pie.Series.Values)
					{
						MinValue = measured ? Math.Min(MinValue, v) : v;
						MaxValue = measured ? Math.Max(MaxValue, v) : v;
						measured = true;
					}
		}

		/// <summary>The range starts at zero unless values go below it.</summary>
		public virtual void AdjustDataRanges(RenderContext context)
		{
			MinValue = Math.Min(0, MinValue);
		}
	}

	public class PolarPlot : Plot2D
	{
	}
}
