/*
 * Builds a data set with one table, FlowChart, which pairs an integer ID key with the tree's text;
 * the constructor registers the table, so the FlowChart property and Tables share it.
 */
using System;
using System.Data;

namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	/// <summary>Typed data set of the FlowChart table, which holds the family tree as XML.</summary>
	public class ChartSet : DataSet
	{
		public ChartSet()
		{
			DataSetName = "ChartSet";
			FlowChart = new FlowChartDataTable();
			Tables.Add(FlowChart);
		}

		public FlowChartDataTable FlowChart { get; }

		public class FlowChartDataTable : DataTable
		{
			public FlowChartDataTable() : base("FlowChart")
			{
				Columns.Add("ID", typeof(int));
				Columns.Add("FlowChart", typeof(string));
				// With ID as key, adding a row with an existing ID throws.
				PrimaryKey = new[] { Columns["ID"] };
			}

			public DataRow this[int index] => Rows[index];

			/// <summary>
			/// Clone and Copy create the table through this, so copies stay FlowChartDataTable.
			/// </summary>
			protected override DataTable CreateInstance() => new FlowChartDataTable();
		}
	}
}
