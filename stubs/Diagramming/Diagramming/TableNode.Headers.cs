// Stand-in for the diagram library's table node: header rows that fold and unfold the rows under them,
// the indent of those rows and styled cell text, written from part 024's calls.
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public partial class TableNode
	{
		/// <summary>Whether the row is shown: it is not under a folded header. A header is always shown.</summary>
		internal bool IsRowShown(int row)
		{
			if (Rows[row].Header)
				return true;
			for (int r = row - 1; r >= 0; r--)
				if (Rows[r].Header)
					return Rows[r].Expanded;
			return true;
		}

		/// <summary>The number of shown rows above the row.</summary>
		internal int ShownIndex(int row)
		{
			int index = 0;
			bool folded = false;
			for (int r = 0; r < row && r < RowCount; r++)
			{
				if (Rows[r].Header || !folded)
					index++;
				if (Rows[r].Header)
					folded = !Rows[r].Expanded;
			}
			return index;
		}

		/// <summary>The row shown at the index, or -1.</summary>
		internal int RowAtShownIndex(int index)
		{
			bool folded = false;
			for (int r = 0, i = 0; r < RowCount && index >= 0; r++)
			{
				if ((Rows[r].Header || !folded) && i++ == index)
					return r;
				if (Rows[r].Header)
					folded = !Rows[r].Expanded;
			}
			return -1;
		}

		/// <summary>With OffsetHeaderRows, rows under a header start right of the header's button.</summary>
		internal float RowIndent(int row)
		{
			if (!OffsetHeaderRows || Rows[row].Header)
				return 0;
			for (int r = row - 1; r >= 0; r--)
				if (Rows[r].Header)
					return HeaderButtonSize;
			return 0;
		}

		private float HeaderButtonSize => Math.Min(RowHeight, 4);

		/// <summary>Draws the header's button at the left of its row: a box with a minus, or a plus when folded.</summary>
		private void DrawHeaderButton(IGraphics graphics, float rowTop, bool expanded)
		{
			float size = HeaderButtonSize * 0.6f;
			float x = (HeaderButtonSize - size) / 2, y = rowTop + (RowHeight - size) / 2;
			using (var fill = new System.Drawing.SolidBrush(Color.White))
			using (var pen = new System.Drawing.Pen(Color.DimGray, 0))
			{
				graphics.FillRectangle(fill, x, y, size, size);
				graphics.DrawRectangle(pen, x, y, size, size);
				graphics.DrawLine(pen, x + size * 0.2f, y + size / 2, x + size * 0.8f, y + size / 2);
				if (!expanded)
					graphics.DrawLine(pen, x + size / 2, y + size * 0.2f, x + size / 2, y + size * 0.8f);
			}
		}

		/// <summary>A click on a header row's button folds or unfolds the rows under it; true when it did.</summary>
		internal bool ClickHeader(PointF point)
		{
			int column, row;
			if (!GetCellAt(point, out column, out row) || !Rows[row].Header || point.X - Bounds.X > HeaderButtonSize)
				return false;
			Rows[row].Expanded = !Rows[row].Expanded;
			int shown = ShownIndex(RowCount);
			if (currentScrollRow >= shown)
				currentScrollRow = Math.Max(0, shown - 1);
			foreach (DiagramLink link in GetAllLinks())
				link.UpdateFromNodes();
			Invalidate();
			return true;
		}

		/// <summary>Draws a caption or cell text, read as markup when the diagram enables styled text.</summary>
		internal void DrawText(IGraphics graphics, string text, Color color, RectangleF rect, StringFormat format)
		{
			if (Parent != null && Parent.EnableStyledText)
			{
				StyledText.Draw(graphics, text, EffectiveFont, color, rect, format);
				return;
			}
			using (var brush = new System.Drawing.SolidBrush(color))
				graphics.DrawString(text, EffectiveFont, brush, rect, format);
		}
	}
}
