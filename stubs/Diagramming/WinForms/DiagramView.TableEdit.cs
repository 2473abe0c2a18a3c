// Stand-in for the diagram library's WinForms view: a double-click on a table edits the cell or the
// caption under the mouse.
using System.Drawing;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		/// <summary>The table's cell or caption under the point, or null when the item is no table.</summary>
		private InplaceEditable TablePartAt(DiagramItem item, PointF point)
		{
			var table = item as TableNode;
			if (table == null)
				return null;
			int column, row;
			if (table.GetCellAt(point, out column, out row))
				return table[column, row];
			return table.HitTestCaption(point) ? new TableCaption(table) : null;
		}

		/// <summary>A table's caption, edited over the caption band.</summary>
		private sealed class TableCaption : InplaceEditable
		{
			private readonly TableNode table;

			public TableCaption(TableNode table)
			{
				this.table = table;
			}

			public RectangleF GetEditRect(DiagramItem item, PointF mousePosition)
			{
				RectangleF b = table.Bounds;
				return new RectangleF(b.X, b.Y, b.Width, table.CaptionHeight);
			}

			public string GetTextToEdit() => table.Caption;

			public void SetEditedText(string newText)
			{
				table.Caption = newText;
				table.Invalidate();
			}
		}
	}
}
