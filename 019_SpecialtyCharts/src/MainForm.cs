/*
 * Builds three chart worksheets when the form loads and then shows the first one. The load handler
 * calls the heatmap, funnel and tower builders in turn. Each builder writes a header row across
 * row 1, then one row per data item with the label in column A. It then adds a chart whose data
 * source range is computed from the item count. The heatmap builder takes over the designer's
 * "Sheet1" by renaming it, while the other two append new worksheets, and each builder wraps its
 * edits between BeginInit and EndInit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Spreadsheet;
using MindFusion.Spreadsheet.Charts;

namespace SpecialtyCharts
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            workbookView.DrawFilledCellBorders = true;
            // Turns off moving cells and headers in the view before any sheet is built.
            workbookView.AllowMoveCells = false;
            workbookView.AllowMoveHeaders = false;

            // Funnel and Tower are appended in call order after the heatmap sheet, which sits at
            // index 0.
            InitHeatmap();
            InitFunnel();
            InitTower();

            // Index 0 holds the heatmap sheet once the builders have run, so it is the sheet shown
            // first.
            if (workbook.Worksheets.Count > 0)
                workbookView.ActiveWorksheet = workbook.Worksheets[0];
        }

        private void InitHeatmap()
        {
            Worksheet worksheet;

            // Reuses the designer-created "Sheet1" at index 0 by renaming it, so no empty sheet is
            // left over; in any other state a new "Heatmap" sheet is added instead.
            if (workbook.Worksheets.Count > 0 && workbook.Worksheets[0].Name == "Sheet1")
            {
                worksheet = workbook.Worksheets[0];
                worksheet.Name = "Heatmap";
            }
            else
            {
                worksheet = workbook.Worksheets.Add("Heatmap");
            }
            worksheet.BeginInit();

            // The first Cells index is the column and the second is the row, so these headers fill
            // A1 to E1.
            worksheet.Cells[0, 0].Data = "Label";
            worksheet.Cells[1, 0].Data = "X";
            worksheet.Cells[2, 0].Data = "Y";
            worksheet.Cells[3, 0].Data = "Intensity";
            worksheet.Cells[4, 0].Data = "Radius";

            // Only the first five points get a label; the other ten get empty strings. The loop
            // reads labels[i] for every point, so labels needs at least as many entries as points.
            string[] labels    = { "P1", "P2", "P3", "P4", "P5", "", "", "",
                                   "", "", "", "", "", "", "" };
            // Each inner array holds one point's X, Y, Intensity and Radius, written to columns B
            // to E in that order.
            double[][] points =
            {
                new double[] { 30, 30, 90, 15 },
                new double[] { 70, 70, 85, 20 },
                new double[] { 30, 70, 50, 12 },
                new double[] { 70, 30, 60, 14 },
                new double[] { 50, 50, 75, 10 },
                new double[] { 10, 10, 15,  8 },
                new double[] { 15, 25, 20, 10 },
                new double[] { 85, 85, 30, 12 },
                new double[] { 90, 15, 45, 15 },
                new double[] { 15, 85, 25, 10 },
                new double[] { 45, 80, 55, 12 },
                new double[] { 55, 20, 40, 10 },
                new double[] { 35, 50, 35,  8 },
                new double[] { 65, 50, 42,  9 },
                new double[] { 50, 35, 48, 10 },
            };

            // Point i goes to row index i + 1, below the header row; for example, the first point
            // fills B2:E2 with {30, 30, 90, 15}, and its label P1 goes in A2.
            for (int i = 0; i < points.Length; i++)
            {
                worksheet.Cells[0, i + 1].Data = labels[i];
                for (int j = 0; j < points[i].Length; j++)
                    worksheet.Cells[j + 1, i + 1].Data = points[i][j];
            }

            Chart chart = worksheet.Drawing.AddChart(6, 1);
            chart.Type = ChartType.Heatmap;
            chart.Title = "Simulated Terrain Temperature";
            // The range covers the header row plus one row per point, so 15 points give "A1:E16".
            chart.SetDataSource(string.Format("A1:E{0}", points.Length + 1),
                PlotBy.Columns, true, true);
            chart.HorizontalOffset = Measure.Point(2);
            chart.VerticalOffset   = Measure.Point(1);
            chart.Width            = Measure.Point(400);
            chart.Height           = Measure.Point(250);
            chart.LineColor        = Color.Navy;
            chart.LineSize         = Measure.Point(1);

            worksheet.EndInit();
        }

        private void InitFunnel()
        {
            Worksheet worksheet = workbook.Worksheets.Add("Funnel");
            worksheet.BeginInit();

            worksheet.Cells[0, 0].Data = "Stage";
            worksheet.Cells[1, 0].Data = "Value";

            string[] stages  = { "Unqualified prospects", "Leads",
                                 "Initial communication", "Customer evaluation",
                                 "Negotiation", "Purchase order received",
                                 "Delivery", "Payment" };
            // Values pair by index with stages, and stages is read for every value index.
            double[] values  = { 70, 60, 50, 30, 20, 15, 10, 4 };

            for (int i = 0; i < values.Length; i++)
            {
                worksheet.Cells[0, i + 1].Data = stages[i];
                worksheet.Cells[1, i + 1].Data = values[i];
            }
            // Widens column A, which holds the stage names, to 120 points.
            worksheet.Columns[0].Width = "120pt";

            Chart chart = worksheet.Drawing.AddChart(3, 1);
            chart.Type = ChartType.Funnel;
            chart.Title = "Sales Funnel";
            // Eight stages plus the header row give "A1:B9".
            chart.SetDataSource(string.Format("A1:B{0}", values.Length + 1),
                PlotBy.Columns, true, true);
            chart.HorizontalOffset = Measure.Point(2);
            chart.VerticalOffset   = Measure.Point(1);
            chart.Width            = Measure.Point(400);
            chart.Height           = Measure.Point(300);
            chart.LineColor        = Color.Navy;
            chart.LineSize         = Measure.Point(1);

            worksheet.EndInit();
        }

        private void InitTower()
        {
            Worksheet worksheet = workbook.Worksheets.Add("Tower");
            worksheet.BeginInit();

            worksheet.Cells[0, 0].Data = "Label";
            worksheet.Cells[1, 0].Data = "Time";
            worksheet.Cells[2, 0].Data = "Duration";
            worksheet.Cells[3, 0].Data = "Value";
            worksheet.Cells[4, 0].Data = "Side";

            // Phase labels are text with escaped quote marks. Time counts from 0 to 4, every
            // duration is 1, and side alternates between 0 and 1 across the five rows.
            string[] phases  = { "22'45\"", "38'27\"", "59'27\"",
                                 "82'10\"", "89'55\"" };
            double[] time    = { 0, 1, 2, 3, 4 };
            double[] duration = { 1, 1, 1, 1, 1 };
            double[] value   = { 3, 2, 2, 4, 3 };
            double[] side    = { 0, 1, 0, 1, 0 };

            for (int i = 0; i < phases.Length; i++)
            {
                worksheet.Cells[0, i + 1].Data = phases[i];
                worksheet.Cells[1, i + 1].Data = time[i];
                worksheet.Cells[2, i + 1].Data = duration[i];
                worksheet.Cells[3, i + 1].Data = value[i];
                worksheet.Cells[4, i + 1].Data = side[i];
            }

            Chart chart = worksheet.Drawing.AddChart(6, 1);
            chart.Type = ChartType.Tower;
            chart.Title = "Euro 2020: Spain vs Italy";
            // Five phases plus the header row give "A1:E6".
            chart.SetDataSource(string.Format("A1:E{0}", phases.Length + 1),
                PlotBy.Columns, true, true);
            chart.HorizontalOffset = Measure.Point(2);
            chart.VerticalOffset   = Measure.Point(1);
            chart.Width            = Measure.Point(400);
            chart.Height           = Measure.Point(300);
            chart.LineColor        = Color.Navy;
            chart.LineSize         = Measure.Point(1);

            worksheet.EndInit();
        }
    }
}
