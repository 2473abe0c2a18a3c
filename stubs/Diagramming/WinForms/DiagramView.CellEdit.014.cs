// Stand-in for the diagram library's WinForms view: a double-click on a table cell edits that cell in place,
// if the CellTextEditing handlers agree.
using System;
using System.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		/// <summary>Called by StartEdit: takes the double-click when it hit a cell of a table.</summary>
		partial void StartCellEdit(DiagramItem item, PointF point, ref bool handled)
		{
			int column, row;
			var table = item as TableNode;
			if (table == null || !table.GetCellAt(point, out column, out row))
				return;
			handled = true;
			if (diagram.ConfirmCellTextEditing(table, column, row, point))
				OpenEdit(table[column, row], table, point);
		}
	}
}
