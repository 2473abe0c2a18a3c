// Stand-in for the diagram library's WinForms view: click events, written from part 023's calls
// (minimum for that part; the owner of mouse interaction writes the full set).
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		public Font InplaceEditFont { get; set; }

		/// <summary>A click (no drag) on a node raises NodeClicked, on empty space Clicked.</summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			PointF p = ClientToDoc(e.Location);
			if (e.Button == MouseButtons.Left && Geometry.Distance(dragStart, p) * Scale > 4)
				return;
			DiagramNode node = diagram.GetNodeAt(p);
			if (node != null)
				diagram.RaiseNodeClicked(node, p, e.Button);
			else if (diagram.GetLinkAt(p, 2) == null)
				diagram.RaiseClicked(p, e.Button);
		}
	}
}
