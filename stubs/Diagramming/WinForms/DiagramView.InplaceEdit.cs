// Stand-in for the diagram library's WinForms view: in-place text editing of nodes, links and other
// InplaceEditable objects in a text box laid over them.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		private Control editControl;
		private InplaceEditable editTarget;
		private DiagramItem editItem;
		private bool endingEdit;

		// Whether the edit control is the view's own text box, not one an application handed in.
		private bool ownEditControl;

		/// <summary>The font of the edit box; the item's font at the current zoom unless set.</summary>
		public Font InplaceEditFont { get; set; }

		/// <summary>Whether Enter accepts the text (Shift+Enter then starts a new line).</summary>
		public bool InplaceEditAcceptOnEnter { get; set; } = true;

		/// <summary>Whether an in-place edit is open.</summary>
		public bool IsEditing => editControl != null;

		/// <summary>Opens the edit box on the item's text.</summary>
		public void BeginEdit(DiagramItem item)
		{
			if (item != null)
				OpenEdit(item as InplaceEditable ?? new ItemText(item), item, PointF.Empty);
		}

		/// <summary>Opens the edit box on an editable object, e.g. a table cell.</summary>
		public void BeginEdit(InplaceEditable item)
		{
			if (item != null)
				OpenEdit(item, item as DiagramItem, PointF.Empty);
		}

		/// <summary>Closes the edit box, keeping the typed text when accept is true.</summary>
		public void EndEdit(bool accept)
		{
			if (editControl == null || endingEdit)
				return;
			endingEdit = true;
			Control control = editControl;
			InplaceEditable target = editTarget;
			DiagramItem item = editItem;
			editControl = null;
			editTarget = null;
			editItem = null;
			try
			{
				if (accept && ownEditControl)
				{
					string oldText = target.GetTextToEdit();
					string newText = control.Text;
					target.SetEditedText(newText);
					if (item != null && diagram != null)
						diagram.RaiseTextEdited(item, oldText, newText);
				}
				OnDestroyEditControl(target, control);
				control.KeyDown -= OnEditKeyDown;
				control.LostFocus -= OnEditLostFocus;
				control.Leave -= OnEditLostFocus;
				if (ownEditControl)
				{
					Controls.Remove(control);
					control.Dispose();
				}
				Focus();
				Invalidate();
			}
			finally
			{
				endingEdit = false;
			}
		}

		/// <summary>The user's double-click: asks the TextEditing handlers, then opens the box at the point.</summary>
		private void StartEdit(DiagramItem item, PointF point)
		{
			bool handled = false;
			StartCellEdit(item, point, ref handled);
			if (handled)
				return;
			if (!diagram.ConfirmTextEditing(item))
				return;
			OpenEdit(item as InplaceEditable ?? TablePartAt(item, point) ?? new ItemText(item), item, point);
		}

		private void OpenEdit(InplaceEditable target, DiagramItem item, PointF point)
		{
			EndEdit(true);
			Control control = null;
			OnCreateEditControl(target, ref control);
			ownEditControl = control == null;
			if (ownEditControl)
			{
				Font font = InplaceEditFont;
				if (font == null)
				{
					Font itemFont = item != null ? item.EffectiveFont : Font;
					font = new Font(itemFont.FontFamily, Math.Max(6, itemFont.SizeInPoints * ZoomFactor / 100), itemFont.Style);
				}
				var box = new TextBox { Multiline = true, Font = font, BorderStyle = BorderStyle.FixedSingle,
					TextAlign = HorizontalAlignment.Center, WordWrap = true };
				control = box;
				control.Text = target.GetTextToEdit() ?? "";
				Rectangle r = DocToClient(target.GetEditRect(item, point));
				int minHeight = control.Font.Height + 8;
				if (r.Width < 60)
					r = new Rectangle(r.X + r.Width / 2 - 30, r.Y, 60, r.Height);
				if (r.Height < minHeight)
					r = new Rectangle(r.X, r.Y + r.Height / 2 - minHeight / 2, r.Width, minHeight);
				control.Bounds = r;
				Controls.Add(control);
			}
			control.KeyDown += OnEditKeyDown;
			// An application's control (a combo box) may hand the focus to its own list, so it ends on Leave.
			if (ownEditControl)
				control.LostFocus += OnEditLostFocus;
			else
				control.Leave += OnEditLostFocus;
			editControl = control;
			editTarget = target;
			editItem = item;
			control.Focus();
			if (control is TextBox textBox)
				textBox.SelectAll();
		}

		private void OnEditLostFocus(object sender, EventArgs e)
		{
			if (editControl == sender)
				EndEdit(true);
		}

		private void OnEditKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				e.SuppressKeyPress = true;
				EndEdit(false);
			}
			else if (e.KeyCode == Keys.Enter && InplaceEditAcceptOnEnter && !e.Shift && !e.Control)
			{
				e.SuppressKeyPress = true;
				EndEdit(true);
			}
		}

		/// <summary>Lets a double-click on a table cell edit the cell (DiagramView.CellEdit.014.cs).</summary>
		partial void StartCellEdit(DiagramItem item, PointF point, ref bool handled);

		/// <summary>Lets other pieces (table cells...) supply their own edit control.</summary>
		partial void OnCreateEditControl(InplaceEditable item, ref Control control);

		partial void OnDestroyEditControl(InplaceEditable item, Control control);

		/// <summary>The text of a node or link, edited over its bounds (a link: over its middle).</summary>
		private sealed class ItemText : InplaceEditable
		{
			private readonly DiagramItem item;

			public ItemText(DiagramItem item)
			{
				this.item = item;
			}

			public RectangleF GetEditRect(DiagramItem unused, PointF mousePosition)
			{
				if (item is DiagramLink link && link.ControlPoints.Count >= 2)
				{
					int i = (link.ControlPoints.Count - 1) / 2;
					PointF a = link.ControlPoints[i], b = link.ControlPoints[i + 1];
					var mid = new PointF((a.X + b.X) / 2, (a.Y + b.Y) / 2);
					return new RectangleF(mid.X - 15, mid.Y - 4, 30, 8);
				}
				return item.GetBounds();
			}

			public string GetTextToEdit() => item.Text;

			public void SetEditedText(string newText)
			{
				item.Text = newText;
				item.Invalidate();
			}
		}
	}
}
