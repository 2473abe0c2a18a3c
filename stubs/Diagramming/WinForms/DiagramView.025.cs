// Stand-in pieces of the diagram library's view written for part 025 (their owners' full versions may
// replace them): the scroll event and typing into a node's edit component through a text box laid
// over it.
using System;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming.Components;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		private TextBox componentEditor;
		private EditComponent editedComponent;

		public event EventHandler ScrollChanged;

		private void OnScrollChanged()
		{
			ScrollChanged?.Invoke(this, EventArgs.Empty);
			PlaceComponentEditor();
		}

		/// <summary>A click on an edit component of a node focuses it and opens the text box over it.</summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button != MouseButtons.Left)
				return;
			PointF p = ClientToDoc(e.Location);
			// The end of a drag is no click.
			if (Geometry.Distance(dragStart, p) * Scale > 4)
				return;
			if (diagram.GetNodeAt(p) is CompositeNode node && node.GetComponentAt(p) is EditComponent edit)
			{
				diagram.FocusedComponent = edit;
				OpenComponentEditor(edit);
			}
		}

		private void OpenComponentEditor(EditComponent edit)
		{
			CloseComponentEditor();
			editedComponent = edit;
			componentEditor = new TextBox { Multiline = true, AcceptsReturn = true, AcceptsTab = true, BorderStyle = BorderStyle.FixedSingle };
			componentEditor.Text = edit.Text.Replace("\r\n", "\n").Replace("\n", "\r\n");
			componentEditor.TextChanged += (s, a) =>
			{
				if (editedComponent != null)
					editedComponent.Text = componentEditor.Text.Replace("\r\n", "\n");
				PlaceComponentEditor();
			};
			PlaceComponentEditor();
			Controls.Add(componentEditor);
			componentEditor.Focus();
			componentEditor.SelectionStart = componentEditor.TextLength;
			diagram.FocusedComponentChanged += OnFocusedComponentChanged;
			diagram.Repaint += OnEditedDiagramRepaint;
		}

		private void CloseComponentEditor()
		{
			if (componentEditor == null)
				return;
			diagram.FocusedComponentChanged -= OnFocusedComponentChanged;
			diagram.Repaint -= OnEditedDiagramRepaint;
			TextBox box = componentEditor;
			componentEditor = null;
			editedComponent = null;
			Controls.Remove(box);
			box.Dispose();
			Invalidate();
		}

		private void OnFocusedComponentChanged(object sender, EventArgs e)
		{
			if (diagram.FocusedComponent != editedComponent)
				CloseComponentEditor();
		}

		private void OnEditedDiagramRepaint(object sender, EventArgs e)
		{
			// The node may have grown, moved or left the diagram.
			if (editedComponent != null && (editedComponent.Node == null || !diagram.Nodes.Contains(editedComponent.Node)))
				diagram.FocusedComponent = null;
			else
				PlaceComponentEditor();
		}

		private void PlaceComponentEditor()
		{
			if (componentEditor == null || editedComponent?.Node == null)
				return;
			RectangleF nodeBounds = editedComponent.Node.Bounds;
			RectangleF r = editedComponent.Bounds;
			r.Offset(nodeBounds.X, nodeBounds.Y);
			Rectangle client = DocToClient(r);
			client.Width = Math.Max(client.Width, 20);
			client.Height = Math.Max(client.Height, 16);
			if (componentEditor.Bounds != client)
				componentEditor.Bounds = client;
		}
	}
}
