// Stand-in for the diagram library's table node, the minimum part 018 calls (cells with text and brush),
// written while the part 016/020 helper writes the full table; keep theirs when joining.
using System.Collections.Generic;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public class TableNodeStyle : Style
	{
	}

	/// <summary>A node drawn as a caption bar over a grid of cells.</summary>
	public partial class TableNode : DiagramNode
	{
		private readonly List<Cell> cells = new List<Cell>();

		public TableNode(Diagram parent) : base(parent)
		{
			for (int i = 0; i < ColumnCount * RowCount; i++)
				cells.Add(new Cell());
		}

		public int ColumnCount { get; } = 2;
		public int RowCount { get; } = 4;
		public string Caption { get; set; } = "";
		public float CaptionHeight { get; set; } = 5;
		public float RowHeight { get; set; } = 6;

		/// <summary>The cell in the column and row.</summary>
		public Cell this[int column, int row] => cells[row * ColumnCount + column];

		public override void DrawLocal(IGraphics graphics, RenderOptions options)
		{
			RectangleF rect = GetLocalBounds();
			using (System.Drawing.Brush brush = EffectiveBrush.CreateGdiBrush(rect))
				graphics.FillRectangle(brush, rect);
			using (System.Drawing.Pen pen = EffectivePen.CreateGdiPen(graphics))
			using (var text = new System.Drawing.SolidBrush(TextColor))
			using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			{
				graphics.DrawString(Caption, EffectiveFont, text, new RectangleF(0, 0, rect.Width, CaptionHeight), format);
				graphics.DrawLine(pen, 0, CaptionHeight, rect.Width, CaptionHeight);
				float width = rect.Width / ColumnCount;
				for (int row = 0; row < RowCount && CaptionHeight + row * RowHeight < rect.Height; row++)
				{
					for (int column = 0; column < ColumnCount; column++)
					{
						var cellRect = new RectangleF(column * width, CaptionHeight + row * RowHeight, width,
							System.Math.Min(RowHeight, rect.Height - CaptionHeight - row * RowHeight));
						Cell cell = this[column, row];
						if (cell.Brush != null)
							using (System.Drawing.Brush brush = cell.Brush.CreateGdiBrush(cellRect))
								graphics.FillRectangle(brush, cellRect);
						graphics.DrawRectangle(pen, cellRect.X, cellRect.Y, cellRect.Width, cellRect.Height);
						if (options.EnableText && !string.IsNullOrEmpty(cell.Text))
							graphics.DrawString(cell.Text, EffectiveFont, text, cellRect, format);
					}
				}
				graphics.DrawRectangle(pen, 0, 0, rect.Width, rect.Height);
			}
		}

		public class Cell
		{
			public string Text { get; set; } = "";
			public MindFusion.Drawing.Brush Brush { get; set; }
		}
	}

	public partial class Factory
	{
		public TableNode CreateTableNode(float x, float y, float width, float height)
		{
			var table = new TableNode(diagram);
			table.Bounds = new RectangleF(x, y, width, height);
			diagram.Nodes.Add(table);
			return table;
		}
	}
}
