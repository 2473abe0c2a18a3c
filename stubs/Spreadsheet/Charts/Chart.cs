// Stand-in for the spreadsheet library's charts (Heatmap, Funnel and Tower), written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;

namespace MindFusion.Spreadsheet.Charts
{
    /// <summary>
    /// Reads a worksheet range into series and categories, lays out the chart's title, axes, spots,
    /// bars or blocks from those values, and paints them with GDI+. This stub has only three chart
    /// types, each drawn by its own simple layout, while the library offers a much wider set of
    /// chart types.
    /// </summary>
    public enum ChartType { Heatmap, Funnel, Tower }

    public enum PlotBy { Rows, Columns }

    /// <summary>What a chart read from its data range: one value list per series, one value per category.</summary>
    public class ChartData
    {
        public string[] SeriesNames { get; internal set; }
        public string[] Categories { get; internal set; }
        /// <summary>[series][category]; NaN where the cell holds no number.</summary>
        public double[][] Values { get; internal set; }
    }

    public enum ChartElementKind { Title, Text, Line, Spot, Bar, Block }

    /// <summary>One thing a chart draws. A Line runs from Bounds' top-left to its bottom-right corner.</summary>
    public class ChartElement
    {
        public ChartElementKind Kind { get; internal set; }
        public RectangleF Bounds { get; internal set; }
        public Color Color { get; internal set; }
        public string Text { get; internal set; }
        /// <summary>For spots, bars and blocks: the category (row of the range) drawn.</summary>
        public int Index { get; internal set; }
    }

    public class Chart
    {
        private ChartType type;
        private string title = "";
        private Measure horizontalOffset, verticalOffset;
        private Measure width = Measure.Point(300), height = Measure.Point(200);
        private Color lineColor = Color.Black;
        private Measure lineSize = Measure.Point(1);

        internal Chart(Worksheet worksheet, int column, int row)
        {
            Worksheet = worksheet;
            Column = column;
            Row = row;
        }

        public Worksheet Worksheet { get; }
        /// <summary>The cell the chart's top-left corner is anchored to.</summary>
        public int Column { get; }
        public int Row { get; }

        public ChartType Type { get => type; set { type = value; Worksheet.OnChanged(); } }
        public string Title { get => title; set { title = value; Worksheet.OnChanged(); } }
        public Measure HorizontalOffset { get => horizontalOffset; set { horizontalOffset = value; Worksheet.OnChanged(); } }
        public Measure VerticalOffset { get => verticalOffset; set { verticalOffset = value; Worksheet.OnChanged(); } }
        public Measure Width { get => width; set { width = value; Worksheet.OnChanged(); } }
        public Measure Height { get => height; set { height = value; Worksheet.OnChanged(); } }
        public Color LineColor { get => lineColor; set { lineColor = value; Worksheet.OnChanged(); } }
        public Measure LineSize { get => lineSize; set { lineSize = value; Worksheet.OnChanged(); } }

        public string DataRange { get; private set; }
        public PlotBy PlotBy { get; private set; }
        public bool FirstRowHeaders { get; private set; }
        public bool FirstColumnHeaders { get; private set; }

        public void SetDataSource(string range, PlotBy plotBy, bool firstRowHeaders, bool firstColumnHeaders)
        {
            ParseRange(range, out _, out _, out _, out _);
            DataRange = range;
            PlotBy = plotBy;
            FirstRowHeaders = firstRowHeaders;
            FirstColumnHeaders = firstColumnHeaders;
            Worksheet.OnChanged();
        }

        private static void ParseRange(string range, out int c0, out int r0, out int c1, out int r1)
        {
            string[] ends = (range ?? "").Split(':');
            if (ends.Length != 2)
                throw new FormatException("Not a cell range: '" + range + "'.");
            CellCollection.Parse(ends[0], out c0, out r0);
            CellCollection.Parse(ends[1], out c1, out r1);
            if (c1 < c0 || r1 < r0)
                throw new FormatException("A range runs from its top-left to its bottom-right cell: '" + range + "'.");
        }

        /// <summary>Reads the data range from the worksheet as it is now.</summary>
        public ChartData ReadData()
        {
            if (DataRange == null)
                return new ChartData { SeriesNames = new string[0], Categories = new string[0], Values = new double[0][] };
            ParseRange(DataRange, out int c0, out int r0, out int c1, out int r1);
            bool byColumns = PlotBy == PlotBy.Columns;
            // By columns each column is a series and each row a category; by rows the other way round.
            int seriesCount = byColumns ? c1 - c0 + 1 : r1 - r0 + 1;
            int pointCount = byColumns ? r1 - r0 + 1 : c1 - c0 + 1;
            bool seriesHeaders = byColumns ? FirstRowHeaders : FirstColumnHeaders;
            bool categoryHeaders = byColumns ? FirstColumnHeaders : FirstRowHeaders;
            int s0 = categoryHeaders ? 1 : 0, p0 = seriesHeaders ? 1 : 0;
            Cell At(int s, int p) => byColumns ? Worksheet.Cells.Find(c0 + s, r0 + p) : Worksheet.Cells.Find(c0 + p, r0 + s);

            var data = new ChartData
            {
                SeriesNames = Enumerable.Range(s0, seriesCount - s0)
                    .Select(s => seriesHeaders ? At(s, 0)?.Text ?? "" : "Series " + (s - s0 + 1)).ToArray(),
                Categories = Enumerable.Range(p0, pointCount - p0)
                    .Select(p => categoryHeaders ? At(0, p)?.Text ?? "" : (p - p0 + 1).ToString()).ToArray(),
                Values = Enumerable.Range(s0, seriesCount - s0)
                    .Select(s => Enumerable.Range(p0, pointCount - p0).Select(p => At(s, p)?.Number ?? double.NaN).ToArray())
                    .ToArray(),
            };
            return data;
        }

        /// <summary>What the chart draws inside the given bounds, in drawing order.</summary>
        public IList<ChartElement> Layout(RectangleF bounds)
        {
            var items = new List<ChartElement>();
            items.Add(new ChartElement { Kind = ChartElementKind.Title, Text = Title, Color = Color.Black,
                Bounds = new RectangleF(bounds.X, bounds.Y + 4, bounds.Width, 24) });
            ChartData data = ReadData();
            switch (Type)
            {
                case ChartType.Heatmap:
                    LayoutHeatmap(data, RectangleF.FromLTRB(bounds.Left + 40, bounds.Top + 34, bounds.Right - 16, bounds.Bottom - 26), items);
                    break;
                case ChartType.Funnel:
                    LayoutFunnel(data, RectangleF.FromLTRB(bounds.Left + 10, bounds.Top + 34, bounds.Right - 10, bounds.Bottom - 10), items);
                    break;
                case ChartType.Tower:
                    LayoutTower(data, RectangleF.FromLTRB(bounds.Left + 16, bounds.Top + 34, bounds.Right - 16, bounds.Bottom - 10), items);
                    break;
            }
            return items;
        }

        private static double[] Series(ChartData data, int index) =>
            index < data.Values.Length ? data.Values[index] : Enumerable.Repeat(double.NaN, data.Categories.Length).ToArray();

        private static bool Valid(params double[] values) => values.All(v => !double.IsNaN(v) && !double.IsInfinity(v));

        private static ChartElement Line(float x0, float y0, float x1, float y1) =>
            new ChartElement { Kind = ChartElementKind.Line, Color = Color.Gray, Bounds = RectangleF.FromLTRB(x0, y0, x1, y1) };

        private static ChartElement Text(string text, float x, float y) =>
            new ChartElement { Kind = ChartElementKind.Text, Color = Color.Black, Text = text, Bounds = new RectangleF(x, y, 0, 0) };

        // Columns X, Y, Intensity, Radius: each point is a spot of its radius (in axis units) at (X, Y),
        // coloured from blue (lowest intensity) to red (highest).
        private static void LayoutHeatmap(ChartData data, RectangleF plot, List<ChartElement> items)
        {
            double[] x = Series(data, 0), y = Series(data, 1), heat = Series(data, 2), radius = Series(data, 3);
            int[] points = Enumerable.Range(0, data.Categories.Length)
                .Where(i => Valid(x[i], y[i], heat[i], radius[i])).OrderBy(i => heat[i]).ToArray();
            if (points.Length == 0)
                return;
            double step = 10;
            double xMin = Math.Floor(points.Min(i => x[i] - radius[i]) / step) * step;
            double xMax = Math.Ceiling(points.Max(i => x[i] + radius[i]) / step) * step;
            double yMin = Math.Floor(points.Min(i => y[i] - radius[i]) / step) * step;
            double yMax = Math.Ceiling(points.Max(i => y[i] + radius[i]) / step) * step;
            double sx = plot.Width / Math.Max(xMax - xMin, 1), sy = plot.Height / Math.Max(yMax - yMin, 1);
            double heatMin = points.Min(i => heat[i]), heatMax = points.Max(i => heat[i]);

            while ((xMax - xMin) / step > 8 || (yMax - yMin) / step > 8)
                step *= 2;
            items.Add(Line(plot.Left, plot.Bottom, plot.Right, plot.Bottom));
            items.Add(Line(plot.Left, plot.Top, plot.Left, plot.Bottom));
            for (double v = xMin; v <= xMax; v += step)
                items.Add(Text(v.ToString(CultureInfo.CurrentCulture), (float)(plot.Left + (v - xMin) * sx), plot.Bottom + 10));
            for (double v = yMin; v <= yMax; v += step)
                items.Add(Text(v.ToString(CultureInfo.CurrentCulture), plot.Left - 16, (float)(plot.Bottom - (v - yMin) * sy)));

            foreach (int i in points)
            {
                double cx = plot.Left + (x[i] - xMin) * sx, cy = plot.Bottom - (y[i] - yMin) * sy;
                double rx = radius[i] * sx, ry = radius[i] * sy;
                double t = heatMax > heatMin ? (heat[i] - heatMin) / (heatMax - heatMin) : 1;
                items.Add(new ChartElement
                {
                    Kind = ChartElementKind.Spot, Index = i, Text = data.Categories[i], Color = HeatColor(t),
                    Bounds = new RectangleF((float)(cx - rx), (float)(cy - ry), (float)(2 * rx), (float)(2 * ry)),
                });
            }
        }

        /// <summary>Blue, cyan, green, yellow, red for t from 0 to 1.</summary>
        internal static Color HeatColor(double t)
        {
            Color[] stops = { Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red };
            double p = Math.Max(0, Math.Min(1, t)) * (stops.Length - 1);
            int k = Math.Min((int)p, stops.Length - 2);
            double f = p - k;
            Color a = stops[k], b = stops[k + 1];
            return Color.FromArgb((int)(a.R + (b.R - a.R) * f), (int)(a.G + (b.G - a.G) * f), (int)(a.B + (b.B - a.B) * f));
        }

        private static readonly Color[] Palette =
        {
            Color.FromArgb(91, 155, 213), Color.FromArgb(237, 125, 49), Color.FromArgb(165, 165, 165), Color.FromArgb(255, 192, 0),
            Color.FromArgb(112, 173, 71), Color.FromArgb(68, 114, 196), Color.FromArgb(158, 72, 14), Color.FromArgb(99, 190, 123),
        };

        // First series: one centred bar per stage, top to bottom, as wide as its share of the largest value.
        private static void LayoutFunnel(ChartData data, RectangleF plot, List<ChartElement> items)
        {
            double[] values = Series(data, 0);
            int n = values.Length;
            double max = values.Where(v => Valid(v)).DefaultIfEmpty(0).Max();
            if (n == 0 || max <= 0)
                return;
            float rowHeight = plot.Height / n;
            for (int i = 0; i < n; i++)
            {
                if (!Valid(values[i]) || values[i] <= 0)
                    continue;
                float w = (float)(plot.Width * values[i] / max);
                items.Add(new ChartElement
                {
                    Kind = ChartElementKind.Bar, Index = i, Color = Palette[i % Palette.Length],
                    Text = data.Categories[i] + ": " + values[i].ToString(CultureInfo.CurrentCulture),
                    Bounds = new RectangleF(plot.Left + (plot.Width - w) / 2, plot.Top + i * rowHeight + 2, w, rowHeight - 4),
                });
            }
        }

        // Columns Time, Duration, Value, Side: a tower of Value unit blocks spans Time to Time + Duration,
        // standing above the time axis for side 0 and hanging below it for any other side.
        private static void LayoutTower(ChartData data, RectangleF plot, List<ChartElement> items)
        {
            double[] time = Series(data, 0), duration = Series(data, 1), value = Series(data, 2), side = Series(data, 3);
            int[] phases = Enumerable.Range(0, data.Categories.Length)
                .Where(i => Valid(time[i], duration[i], value[i], side[i]) && duration[i] > 0 && value[i] > 0).ToArray();
            if (phases.Length == 0)
                return;
            double t0 = phases.Min(i => time[i]), t1 = phases.Max(i => time[i] + duration[i]);
            double top = Math.Ceiling(phases.Max(i => value[i]));
            float axis = plot.Top + plot.Height / 2;
            double sx = plot.Width / (t1 - t0), unit = (plot.Height / 2 - 18) / top;
            items.Add(Line(plot.Left, axis, plot.Right, axis));

            foreach (int i in phases)
            {
                bool up = side[i] == 0;
                float left = (float)(plot.Left + (time[i] - t0) * sx) + 3, w = (float)(duration[i] * sx) - 6;
                for (int k = 0; k < value[i]; k++)
                {
                    float h = (float)(unit * Math.Min(1, value[i] - k));
                    float y = up ? (float)(axis - k * unit - h) : (float)(axis + k * unit);
                    items.Add(new ChartElement
                    {
                        Kind = ChartElementKind.Block, Index = i, Color = up ? Color.FromArgb(200, 40, 40) : Color.FromArgb(40, 80, 200),
                        Bounds = new RectangleF(left, y + 1, w, h - 2),
                    });
                }
                float end = (float)(up ? axis - value[i] * unit - 9 : axis + value[i] * unit + 9);
                items.Add(Text(data.Categories[i], left + w / 2, end));
            }
        }

        public void Draw(Graphics g, RectangleF bounds)
        {
            g.FillRectangle(Brushes.White, bounds);
            GraphicsState state = g.Save();
            g.SetClip(bounds);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var font = new Font(FontFamily.GenericSansSerif, 8.25f))
            using (var titleFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold))
            using (var centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                foreach (ChartElement e in Layout(bounds))
                {
                    RectangleF r = e.Bounds;
                    PointF middle = new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
                    switch (e.Kind)
                    {
                        case ChartElementKind.Title:
                            using (var brush = new SolidBrush(e.Color))
                                g.DrawString(e.Text, titleFont, brush, r, centre);
                            break;
                        case ChartElementKind.Text:
                            g.DrawString(e.Text, font, Brushes.Black, r.Location, centre);
                            break;
                        case ChartElementKind.Line:
                            using (var pen = new Pen(e.Color))
                                g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                            break;
                        case ChartElementKind.Spot:
                            using (var path = new GraphicsPath())
                            {
                                path.AddEllipse(r);
                                using (var brush = new PathGradientBrush(path))
                                {
                                    brush.CenterColor = Color.FromArgb(230, e.Color);
                                    brush.SurroundColors = new[] { Color.FromArgb(0, e.Color) };
                                    g.FillPath(brush, path);
                                }
                            }
                            if (!string.IsNullOrEmpty(e.Text))
                                g.DrawString(e.Text, font, Brushes.Black, middle, centre);
                            break;
                        case ChartElementKind.Bar:
                        case ChartElementKind.Block:
                            using (var brush = new SolidBrush(e.Color))
                                g.FillRectangle(brush, r);
                            if (!string.IsNullOrEmpty(e.Text))
                                g.DrawString(e.Text, font, Brushes.Black, middle, centre);
                            break;
                    }
                }
            }
            g.Restore(state);
            float line = (float)LineSize.ToPixels();
            using (var pen = new Pen(LineColor, line))
                g.DrawRectangle(pen, bounds.X + line / 2, bounds.Y + line / 2, bounds.Width - line, bounds.Height - line);
        }
    }
}
