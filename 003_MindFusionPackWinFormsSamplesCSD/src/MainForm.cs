/*
 * Builds the demo diagram: the form's constructor creates a knob node, a switch node and a chart
 * node, gives each a 50 by 50 rectangle in one row 90 units apart, and adds them to the diagram.
 * The chart node shows a pie series inside a panel, styled by a theme with six fills and zero
 * stroke thickness. The Exit menu item closes the form.
 */
using System.Windows.Forms;
using MindFusion.Diagramming;
using System.Drawing;
using MindFusion.Diagramming.Components;
using MindFusion.Charting;
using MindFusion.Charting.Components;
using System.Collections.Generic;
using MindFusion.Drawing;
using Brush = MindFusion.Drawing.Brush;
using SolidBrush = MindFusion.Drawing.SolidBrush;
using Theme = MindFusion.Charting.Theme;

namespace MindFusion.Pack.WinForms.Samples.CS.DiagramComponents
{
	/// <summary>
	/// The main window of the application.
	/// </summary>
	public partial class MainForm : Form
	{
		/// <summary>
		/// InitializeComponent must run first, because it creates the diagram that every node below
		/// is built for.
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Initialize demo diagram to create and hold the nodes
			//
			KnobNode knobNode = new KnobNode(diagram);
			knobNode.Bounds = new RectangleF(50, 50, 50, 50);
			diagram.Nodes.Add(knobNode);
			
			SwitchNode switchNode = new SwitchNode(diagram);
			switchNode.Bounds = new RectangleF(140, 50, 50, 50);
			diagram.Nodes.Add(switchNode);

			ChartNode chartNode = new ChartNode(diagram);
			chartNode.Bounds = new RectangleF(230, 50, 50, 50);

			var chart = new PolarPlot { Padding = 0 };

			var bg = new SimplePanel
			{
				Margin = new Margins(0)
			};
			// ChartComponent reads the panel's first child when it looks for a plot to measure.
			bg.Children.Add(chart);

			var series = new PieSeries(
                new double[] { 1D, 2D, 5D, 10D, 8D, 4D },
                null,
                null);
			chart.SeriesRenderers.Add(
				new PieRenderer(series));

			var theme = new Theme();
			theme.SeriesFills = new List<List<Brush>>();
            // Six fills, matching the six values in the series.
            theme.SeriesFills.Add(new List<Brush>
            {
				new SolidBrush(Color.Turquoise),
                new SolidBrush(Color.YellowGreen),
                new SolidBrush(Color.PaleGoldenrod),
                new SolidBrush(Color.LightBlue),
                new SolidBrush(Color.DarkOrchid),
                new SolidBrush(Color.CornflowerBlue),
            });
			theme.SeriesStrokeThicknesses = new List<List<double>>();
            theme.SeriesStrokeThicknesses.Add(new List<double>
            {
                0
            });

			// Each of these setters invalidates the inner ChartComponent so it redraws.
			chartNode.Chart = bg;
			chartNode.Theme = theme;

			diagram.Nodes.Add(chartNode);
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
