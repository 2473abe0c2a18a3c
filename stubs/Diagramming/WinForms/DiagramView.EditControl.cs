// Stand-in for the diagram library's WinForms view: in-place editing through an edit control that
// the application may supply (CreateEditControl) and take back (DestroyEditControl).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public class InPlaceEditEventArgs : System.EventArgs
	{
		public InPlaceEditEventArgs(InplaceEditable item)
		{
			Item = item;
		}

		public InplaceEditable Item { get; }

		/// <summary>The control that edits the item; a handler of CreateEditControl may supply its own.</summary>
		public Control EditControl { get; set; }
	}

	public partial class DiagramView
	{
		/// <summary>Raised when editing starts; a handler may set EditControl to use its own control.</summary>
		public event EventHandler<InPlaceEditEventArgs> CreateEditControl;

		/// <summary>Raised when editing ends, before the edit control goes away.</summary>
		public event EventHandler<InPlaceEditEventArgs> DestroyEditControl;

		partial void OnCreateEditControl(InplaceEditable item, ref Control control)
		{
			var args = new InPlaceEditEventArgs(item);
			CreateEditControl?.Invoke(this, args);
			control = args.EditControl;
		}

		partial void OnDestroyEditControl(InplaceEditable item, Control control)
		{
			DestroyEditControl?.Invoke(this, new InPlaceEditEventArgs(item) { EditControl = control });
		}
	}
}
