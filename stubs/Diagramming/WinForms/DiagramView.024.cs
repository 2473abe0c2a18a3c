// Stand-in for the diagram library's WinForms view: the cursor over movable items, written from part 024's calls.
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		/// <summary>The cursor shown over an item that a drag would move.</summary>
		public Cursor MoveCursor { get; set; } = Cursors.SizeAll;
	}
}
