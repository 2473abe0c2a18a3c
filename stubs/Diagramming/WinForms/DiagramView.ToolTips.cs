// Stand-in for the diagram library's WinForms view: an item's ToolTip shown when the mouse rests on it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		private bool showToolTips;
		private System.Windows.Forms.ToolTip toolTip;
		private Timer toolTipTimer;
		private object toolTipSource; // the item or table cell under the mouse
		private string toolTipText;
		private Point toolTipLocation;

		/// <summary>Whether the ToolTip text of the item under the mouse is shown after a short rest (on by default).</summary>
		public bool ShowToolTips
		{
			get { return showToolTips; }
			set
			{
				showToolTips = value;
				if (value && toolTip == null)
				{
					toolTip = new System.Windows.Forms.ToolTip();
					toolTipTimer = new Timer { Interval = 500 };
					toolTipTimer.Tick += OnToolTipTimer;
					MouseMove += OnToolTipMouseMove;
					MouseLeave += (s, e) => HideToolTip();
					MouseDown += (s, e) => HideToolTip();
				}
				if (!value && toolTip != null)
					HideToolTip();
			}
		}

		/// <summary>The item under the mouse, or the table cell when it has a tooltip; a new one hides the shown tip and waits
		/// for the mouse to rest.</summary>
		private void OnToolTipMouseMove(object sender, MouseEventArgs e)
		{
			if (!showToolTips)
				return;
			PointF point = ClientToDoc(e.Location);
			DiagramItem item = diagram.GetItemAt(point, false);
			object source = item;
			string text = item?.ToolTip;
			var table = item as TableNode;
			int column, row;
			if (table != null && table.GetCellAt(point, out column, out row) && !string.IsNullOrEmpty(table[column, row].ToolTip))
			{
				source = table[column, row];
				text = table[column, row].ToolTip;
			}
			if (source == toolTipSource)
				return;
			HideToolTip();
			toolTipSource = source;
			toolTipText = text;
			toolTipLocation = e.Location;
			if (!string.IsNullOrEmpty(text))
				toolTipTimer.Start();
		}

		private void OnToolTipTimer(object sender, EventArgs e)
		{
			toolTipTimer.Stop();
			if (!string.IsNullOrEmpty(toolTipText))
				toolTip.Show(toolTipText, this, toolTipLocation.X, toolTipLocation.Y + 20, 5000);
		}

		private void HideToolTip()
		{
			toolTipTimer.Stop();
			toolTip.Hide(this);
			toolTipSource = null;
			toolTipText = null;
		}
	}
}
