/*
 * Tests the SpecialtyCharts sample's workbook. Its Load handler fills Heatmap, Funnel and Tower
 * worksheets with data and gives each sheet one chart. The chart tests get a freshly loaded
 * workbook through Loaded and ChartOf and read the chart's data. They then lay the chart out into
 * a fixed rectangle and check the spots, bars and blocks that Layout returns. Load is raised
 * directly, and the form is never shown.
 */
using System.Drawing;
using System.Linq;
using MindFusion.Spreadsheet;
using MindFusion.Spreadsheet.Charts;
using SpecialtyCharts;
using Xunit;
using static Tests.Support;

namespace Tests.Part019
{
    public class SpecialtyChartsTests
    {
        /// <summary>
        /// The form is disposed on return, but only its workbook, read before that, is used
        /// afterwards.
        /// </summary>
        private static Workbook Loaded()
        {
            using (var form = new MainForm())
            {
                Raise(form, "MainForm_Load");
                return Field<Workbook>(form, "workbook");
            }
        }

        private static Chart ChartOf(string sheet) => Loaded().Worksheets[sheet].Drawing.Charts.Single();

        [Fact]
        public void Load_BuildsHeatmapFunnelAndTowerSheetsWithTheirTables()
        {
            using (var form = new MainForm())
            {
                Raise(form, "MainForm_Load");
                Workbook workbook = Field<Workbook>(form, "workbook");
                Assert.Equal(new[] { "Heatmap", "Funnel", "Tower" }, workbook.Worksheets.Select(s => s.Name));
                Assert.Same(workbook.Worksheets[0], Field<WorkbookView>(form, "workbookView").ActiveWorksheet);

                CellCollection heat = workbook.Worksheets[0].Cells, funnel = workbook.Worksheets[1].Cells, tower = workbook.Worksheets[2].Cells;
                Assert.Equal(new object[] { "Label", "X", "Y", "Intensity", "Radius" }, new[] { "A1", "B1", "C1", "D1", "E1" }.Select(n => heat[n].Data));
                // Numbers are stored as doubles, so the expected values are written as 30.0 and so
                // on.
                Assert.Equal(new object[] { "P1", 30.0, 30.0, 90.0, 15.0 }, new[] { "A2", "B2", "C2", "D2", "E2" }.Select(n => heat[n].Data));
                // Row 16 is the last of 15 data rows under the header; its label cell holds an
                // empty string.
                Assert.Equal(new object[] { "", 50.0, 35.0, 48.0, 10.0 }, new[] { "A16", "B16", "C16", "D16", "E16" }.Select(n => heat[n].Data));
                Assert.Equal(new object[] { "Stage", "Value", "Unqualified prospects", 70.0, "Payment", 4.0 },
                    new[] { "A1", "B1", "A2", "B2", "A9", "B9" }.Select(n => funnel[n].Data));
                Assert.Equal("120pt", workbook.Worksheets[1].Columns[0].Width.ToString());
                Assert.Equal(new object[] { "Side", "82'10\"", 3.0, 1.0, 4.0, 1.0 }, new[] { "E1", "A5", "B5", "C5", "D5", "E5" }.Select(n => tower[n].Data));

                // Each range is the header row plus the data: A1:E16 is 5 columns by 1 + 15 rows.
                Assert.Equal(new[] { "A1:E16", "A1:B9", "A1:E6" }, workbook.Worksheets.Select(s => s.Drawing.Charts.Single().DataRange));
                Assert.Equal(new[] { ChartType.Heatmap, ChartType.Funnel, ChartType.Tower }, workbook.Worksheets.Select(s => s.Drawing.Charts.Single().Type).ToArray());
            }
        }

        [Fact]
        public void Load_AddsHeatmapSheet_WhenSheet1WasRenamed()
        {
            using (var form = new MainForm())
            {
                Workbook workbook = Field<Workbook>(form, "workbook");
                workbook.Worksheets[0].Name = "Data";
                Raise(form, "MainForm_Load");
                // With Sheet1 renamed, Load leaves the renamed sheet first and appends Heatmap as
                // a new sheet. The renamed sheet stays active.
                Assert.Equal(new[] { "Data", "Heatmap", "Funnel", "Tower" }, workbook.Worksheets.Select(s => s.Name));
                Assert.Equal("Data", Field<WorkbookView>(form, "workbookView").ActiveWorksheet.Name);
            }
        }

        [Fact]
        public void Heatmap_DrawsEachPointAsSpotOfItsRadiusAtItsXAndY()
        {
            Chart chart = ChartOf("Heatmap");
            ChartData data = chart.ReadData();
            // Column A becomes the categories; the other four headers name the series.
            Assert.Equal(new[] { "X", "Y", "Intensity", "Radius" }, data.SeriesNames);
            Assert.Equal(15, data.Categories.Length);
            // The first value of each series comes from row 2: P1's X, Y, intensity and radius.
            Assert.Equal(new[] { 30.0, 30, 90, 15 }, data.Values.Select(s => s[0]));

            var spots = chart.Layout(new RectangleF(0, 0, 560, 360)).Where(e => e.Kind == ChartElementKind.Spot).ToList();
            Assert.Equal(15, spots.Count);
            ChartElement p1 = spots.Single(s => s.Text == "P1"), p3 = spots.Single(s => s.Text == "P3"), p5 = spots.Single(s => s.Text == "P5");
            Assert.Equal(Color.Red.ToArgb(), spots.Last().Color.ToArgb());             // intensity 90 is the hottest, drawn last
            Assert.Same(p1, spots.Last());
            Assert.Equal(p1.Bounds.X + p1.Bounds.Width / 2, p3.Bounds.X + p3.Bounds.Width / 2, 2);  // both at X = 30
            Assert.True(p3.Bounds.Bottom < p1.Bounds.Bottom);                          // Y = 70 lies above Y = 30
            Assert.Equal(1.5, p1.Bounds.Width / p5.Bounds.Width, 3);                    // radius 15 against 10
        }

        [Fact]
        public void Funnel_DrawsTheEightStagesAsLabelledBarsNarrowingByValue()
        {
            Chart chart = ChartOf("Funnel");
            // One series of eight stage values, rows 2 to 9.
            Assert.Equal(new[] { 70.0, 60, 50, 30, 20, 15, 10, 4 }, chart.ReadData().Values.Single());

            var bars = chart.Layout(new RectangleF(0, 0, 533, 400)).Where(e => e.Kind == ChartElementKind.Bar).ToList();
            Assert.Equal(8, bars.Count);
            Assert.Equal("Unqualified prospects: 70", bars[0].Text);
            Assert.Equal("Payment: 4", bars[7].Text);
            // Each bar is narrower and lower than the one before it.
            Assert.True(bars.Zip(bars.Skip(1), (a, b) => a.Bounds.Width > b.Bounds.Width && a.Bounds.Top < b.Bounds.Top).All(x => x));
            // Width is proportional to value: the last bar is 4/70 ≈ 0.0571 of the first, checked
            // to four places.
            Assert.Equal(4.0 / 70, bars[7].Bounds.Width / bars[0].Bounds.Width, 4);
        }

        [Fact]
        public void Tower_StacksEachPhaseAsBlocksByTimeAndDurationOnItsSide()
        {
            Chart chart = ChartOf("Tower");
            ChartData data = chart.ReadData();
            Assert.Equal(new[] { "Time", "Duration", "Value", "Side" }, data.SeriesNames);
            Assert.Equal("22'45\"", data.Categories[0]);

            var items = chart.Layout(new RectangleF(0, 0, 533, 400));
            ChartElement axis = items.Single(e => e.Kind == ChartElementKind.Line);
            // Blocks are grouped by their Index; the five groups are the towers.
            var towers = items.Where(e => e.Kind == ChartElementKind.Block).GroupBy(e => e.Index).ToList();
            // 3 + 2 + 2 + 4 + 3 = 14 blocks over the five towers.
            Assert.Equal(new[] { 3, 2, 2, 4, 3 }, towers.Select(t => t.Count()));
            // Comparing each tower's first block shows that the towers run left to right without
            // overlapping.
            Assert.True(towers.Zip(towers.Skip(1), (a, b) => a.First().Bounds.Right < b.First().Bounds.Left).All(x => x));
            // The towers alternate around the axis line: towers 0, 2 and 4 lie wholly above its
            // top, and towers 1 and 3 lie wholly at or below it.
            Assert.Equal(new[] { true, false, true, false, true }, towers.Select(t => t.All(b => b.Bounds.Bottom <= axis.Bounds.Top)));
            Assert.Equal(new[] { false, true, false, true, false }, towers.Select(t => t.All(b => b.Bounds.Top >= axis.Bounds.Top)));
        }
    }
}
