// Stand-in for the diagram library's Diagram: the event asking whether a table cell may be edited in place,
// written from part 014's calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>Raised before a cell's in-place edit opens; a handler may cancel it.</summary>
		public event EventHandler<CellValidationEventArgs> CellTextEditing;

		/// <summary>Asks the CellTextEditing handlers whether the cell may be edited; true when none cancels.</summary>
		internal bool ConfirmCellTextEditing(TableNode table, int column, int row, PointF mousePosition)
		{
			var args = new CellValidationEventArgs(table[column, row], column, row, mousePosition, MouseButtons.Left);
			CellTextEditing?.Invoke(this, args);
			return !args.Cancel;
		}
	}

	public class CellValidationEventArgs : CellEventArgs
	{
		public CellValidationEventArgs(TableNode.Cell cell, int column, int row, PointF mousePosition, MouseButtons mouseButton)
			: base(cell, column, row, mousePosition, mouseButton)
		{
		}

		public bool Cancel { get; set; }
	}
}
