// Stand-in for the diagram library's Diagram: defaults for table nodes and the cell click event.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		public float TableCaptionHeight { get; set; } = 5;
		public float TableRowHeight { get; set; } = 6;
		public float TableColumnWidth { get; set; } = 18;
		public int TableColumnCount { get; set; } = 2;
		public int TableRowCount { get; set; } = 4;
		public bool TablesScrollable { get; set; }
		public SimpleShape TableShape { get; set; } = SimpleShape.Rectangle;
		public CellFrameStyle CellFrameStyle { get; set; } = CellFrameStyle.Simple;
		public TableNodeStyle TableNodeStyle { get; } = new TableNodeStyle();

		/// <summary>The text layout that new tables give their cells.</summary>
		public StringFormat TextFormat { get; set; } = new StringFormat
			{ Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

		public event EventHandler<CellEventArgs> CellClicked;

		internal void RaiseCellClicked(TableNode table, int column, int row, PointF mousePosition, MouseButtons button)
		{
			CellClicked?.Invoke(this, new CellEventArgs(table[column, row], column, row, mousePosition, button));
		}
	}

	public partial class Factory
	{
		/// <summary>Creates a table with the diagram's table defaults and adds it.</summary>
		public TableNode CreateTableNode(RectangleF bounds)
		{
			return Add(new TableNode(diagram), bounds);
		}

		public TableNode CreateTableNode(float x, float y, float width, float height)
		{
			return CreateTableNode(new RectangleF(x, y, width, height));
		}

		public TableNode CreateTableNode(float x, float y, float width, float height, int columns, int rows)
		{
			TableNode table = CreateTableNode(new RectangleF(x, y, width, height));
			table.RedimTable(columns, rows);
			return table;
		}
	}

	public class CellEventArgs : System.EventArgs
	{
		public CellEventArgs(TableNode.Cell cell, int column, int row, PointF mousePosition, MouseButtons mouseButton)
		{
			Cell = cell;
			Column = column;
			Row = row;
			MousePosition = mousePosition;
			MouseButton = mouseButton;
		}

		public TableNode.Cell Cell { get; }
		public TableNode Table => Cell.Table;
		public int Column { get; }
		public int Row { get; }
		public PointF MousePosition { get; }
		public MouseButtons MouseButton { get; }
	}
}
