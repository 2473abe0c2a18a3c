// Stand-in for the diagram library's WinForms view: handing the mouse to a custom behaviour, and
// turning cursor hints into cursors.
using System.Windows.Forms;
using MindFusion.Diagramming.WinForms.Behaviors;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		/// <summary>A behaviour that receives the mouse instead of the built-in Behavior.</summary>
		public BehaviorBase CustomBehavior { get; set; }

		internal Cursor CursorOf(CursorHint hint)
		{
			switch (hint)
			{
				case CursorHint.Move: return Cursors.SizeAll;
				case CursorHint.SizeNWSE: return Cursors.SizeNWSE;
				case CursorHint.SizeNESW: return Cursors.SizeNESW;
				case CursorHint.SizeNS: return Cursors.SizeNS;
				case CursorHint.SizeWE: return Cursors.SizeWE;
				case CursorHint.Rotate: return Cursors.Cross;
				case CursorHint.AllowLink: case CursorHint.Hand: return Cursors.Hand;
				case CursorHint.DisallowLink: case CursorHint.ArrowCrossed: return Cursors.No;
				case CursorHint.Pan: return Cursors.SizeAll;
				case CursorHint.Counter: return Cursors.Cross;
				default: return Cursors.Default;
			}
		}
	}
}
