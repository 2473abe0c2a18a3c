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
		private DiagramItem toolTipItem;
		private Point toolTipLocation;

		/// <summary>Whether the ToolTip text of the item under the mouse is shown after a short rest.</summary>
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

		/// <summary>The item under the mouse; a new one hides the shown tip and waits for the mouse to rest.</summary>
		private void OnToolTipMouseMove(object sender, MouseEventArgs e)
		{
			if (!showToolTips)
				return;
			DiagramItem item = diagram.GetItemAt(ClientToDoc(e.Location), false);
			if (item == toolTipItem)
				return;
			HideToolTip();
			toolTipItem = item;
			toolTipLocation = e.Location;
			if (!string.IsNullOrEmpty(item?.ToolTip))
				toolTipTimer.Start();
		}

		private void OnToolTipTimer(object sender, EventArgs e)
		{
			toolTipTimer.Stop();
			if (toolTipItem != null && !string.IsNullOrEmpty(toolTipItem.ToolTip))
				toolTip.Show(toolTipItem.ToolTip, this, toolTipLocation.X, toolTipLocation.Y + 20, 5000);
		}

		private void HideToolTip()
		{
			toolTipTimer.Stop();
			toolTip.Hide(this);
			toolTipItem = null;
		}
	}
}
