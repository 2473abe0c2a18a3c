// Stand-in for the diagram library's view: node clicks and asking before deleting, the minimum part 021
// needs (the mouse interaction belongs to its owner; this file gives way to it when merged).
using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			var p = ClientToDoc(e.Location);
			DiagramNode node = Diagram.GetNodeAt(p);
			if (node != null)
				Diagram.RaiseNodeClicked(node, p, e.Button);
		}

		/// <summary>Delete removes the selected items whose Deleting handlers do not cancel it.</summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData != Keys.Delete)
				return base.ProcessCmdKey(ref msg, keyData);
			foreach (DiagramItem item in Diagram.Selection.Items.ToArray())
				if (!item.Locked && Diagram.ConfirmDelete(item))
					Diagram.Remove(item);
			return true;
		}
	}
}
