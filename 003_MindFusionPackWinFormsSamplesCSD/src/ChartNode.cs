using MindFusion.Diagramming;
using MindFusion.Charting.Components;
using MindFusion.Charting;
using MindFusion.Diagramming.Components;
using Theme = MindFusion.Charting.Theme;

namespace MindFusion.Pack.WinForms.Samples.CS.DiagramComponents
{
	/// <summary>
	/// A bordered node whose single content is a ChartComponent. Chart and Theme pass straight
	/// through to that component, which redraws on each assignment.
	/// </summary>
	public class ChartNode : GenericNode
	{
		ChartComponent chart;

		public ChartNode(Diagram diagram)
			: base(diagram)
		{
			chart = new ChartComponent();
			AddChild(chart);
		}

		/// <summary>
		/// Gets or sets the displayed chart.
		/// </summary>
		public Panel Chart
		{
			get { return chart.Chart; }
			set { chart.Chart = value; }
		}

		/// <summary>
		/// Gets or sets the used chart theme.
		/// </summary>
		public Theme Theme
		{
			get { return chart.Theme; }
			set { chart.Theme = value; }
		}
	}
}
