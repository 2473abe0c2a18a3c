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
		private InplaceEditable editItem;
		private Control editControl;
		private bool ownEditControl;

		/// <summary>Raised when editing starts; a handler may set EditControl to use its own control.</summary>
		public event EventHandler<InPlaceEditEventArgs> CreateEditControl;

		/// <summary>Raised when editing ends, before the edit control goes away.</summary>
		public event EventHandler<InPlaceEditEventArgs> DestroyEditControl;

		/// <summary>Starts editing the item: the application's control if it gives one, else a text box over the edit rectangle.</summary>
		public void BeginEdit(InplaceEditable item)
		{
			if (item == null)
				return;
			EndEdit(true);
			var args = new InPlaceEditEventArgs(item);
			CreateEditControl?.Invoke(this, args);
			editItem = item;
			ownEditControl = args.EditControl == null;
			if (ownEditControl)
			{
				var textBox = new TextBox { Multiline = true, Text = item.GetTextToEdit() ?? "" };
				textBox.Bounds = DocToClient(item.GetEditRect(item as DiagramItem, PointF.Empty));
				textBox.KeyDown += OnEditKeyDown;
				Controls.Add(textBox);
				editControl = textBox;
			}
			else
			{
				editControl = args.EditControl;
				editControl.KeyDown += OnEditKeyDown;
			}
			editControl.Leave += OnEditLeave;
			editControl.Focus();
		}

		/// <summary>Ends editing; an own text box writes its text into the item when accepted.</summary>
		internal void EndEdit(bool accept)
		{
			if (editItem == null)
				return;
			InplaceEditable item = editItem;
			Control control = editControl;
			editItem = null;
			editControl = null;
			control.Leave -= OnEditLeave;
			control.KeyDown -= OnEditKeyDown;
			DestroyEditControl?.Invoke(this, new InPlaceEditEventArgs(item) { EditControl = control });
			if (ownEditControl)
			{
				if (accept)
					item.SetEditedText(control.Text);
				Controls.Remove(control);
				control.Dispose();
			}
			Invalidate();
		}

		private void OnEditLeave(object sender, EventArgs e)
		{
			EndEdit(true);
		}

		private void OnEditKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				EndEdit(false);
			else if (e.KeyCode == Keys.Enter && !(ownEditControl && e.Control))
				EndEdit(true);
			else
				return;
			e.Handled = true;
			Focus();
		}
	}
}
