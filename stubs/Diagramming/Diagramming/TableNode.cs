// Stand-in for the diagram library's table node, its cells, rows and columns, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>How cell borders are drawn.</summary>
	public enum CellFrameStyle
	{
		None, Simple, Flat, RaisedOuter
	}

	/// <summary>A column keeps its width or shares the width the fixed columns leave.</summary>
	public enum ColumnStyle
	{
		FixedWidth, AutoWidth
	}

	/// <summary>The outline of a table node.</summary>
	public enum SimpleShape
	{
		Rectangle, RoundedRectangle
	}

	public class TableNodeStyle : Style
	{
	}

	/// <summary>A node with a caption over a grid of cells; rows may carry anchor points.</summary>
	public partial class TableNode : DiagramNode
	{
		private readonly List<Cell> cells = new List<Cell>();
		private float columnWidth = 18;
		private int currentScrollRow;

		public TableNode() : this((Diagram)null)
		{
		}

		/// <summary>A table with the diagram's defaults for tables.</summary>
		public TableNode(Diagram parent) : base(parent)
		{
			Rows = new RowCollection(this);
			Columns = new ColumnCollection(this);
			if (parent != null)
			{
				CaptionHeight = parent.TableCaptionHeight;
				RowHeight = parent.TableRowHeight;
				columnWidth = parent.TableColumnWidth;
				CellFrameStyle = parent.CellFrameStyle;
				Scrollable = parent.TablesScrollable;
				Shape = parent.TableShape;
				HandlesStyle = parent.TableHandlesStyle;
				TextFormat = (StringFormat)parent.TextFormat.Clone();
				RedimTable(parent.TableColumnCount, parent.TableRowCount);
			}
			else
			{
				RedimTable(2, 4);
			}
		}

		/// <summary>A copy of the table: geometry, appearance, cells, rows and columns.</summary>
		public TableNode(TableNode prototype) : this(prototype.Parent)
		{
			Bounds = prototype.Bounds;
			Caption = prototype.Caption;
			CaptionHeight = prototype.CaptionHeight;
			RowHeight = prototype.RowHeight;
			columnWidth = prototype.columnWidth;
			CellFrameStyle = prototype.CellFrameStyle;
			Scrollable = prototype.Scrollable;
			Shape = prototype.Shape;
			TextFormat = (StringFormat)prototype.TextFormat.Clone();
			Brush = prototype.Brush;
			Pen = prototype.Pen;
			TextBrush = prototype.TextBrush;
			CaptionBrush = prototype.CaptionBrush;
			CaptionBackBrush = prototype.CaptionBackBrush;
			CellTextBrush = prototype.CellTextBrush;
			Font = prototype.Font;
			Tag = prototype.Tag;
			AnchorPattern = prototype.AnchorPattern;
			RedimTable(prototype.ColumnCount, prototype.RowCount);
			for (int c = 0; c < ColumnCount; c++)
			{
				Columns[c].Width = prototype.Columns[c].Width;
				Columns[c].ColumnStyle = prototype.Columns[c].ColumnStyle;
			}
			for (int r = 0; r < RowCount; r++)
			{
				Rows[r].AnchorPattern = prototype.Rows[r].AnchorPattern;
				Rows[r].Header = prototype.Rows[r].Header;
				Rows[r].Expanded = prototype.Rows[r].Expanded;
				for (int c = 0; c < ColumnCount; c++)
					this[c, r].CopyFrom(prototype[c, r]);
			}
		}

		public string Caption { get; set; } = "";
		public float CaptionHeight { get; set; } = 5;
		public float RowHeight { get; set; } = 6;
		public CellFrameStyle CellFrameStyle { get; set; } = CellFrameStyle.Simple;
		public bool Scrollable { get; set; }
		public bool OffsetHeaderRows { get; set; }
		public SimpleShape Shape { get; set; } = SimpleShape.Rectangle;
		public StringFormat TextFormat { get; set; } = new StringFormat
			{ Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

		/// <summary>The colour of the caption text.</summary>
		public MindFusion.Drawing.Brush CaptionBrush { get; set; }
		/// <summary>The fill of the caption area; without it the table's brush shows through.</summary>
		public MindFusion.Drawing.Brush CaptionBackBrush { get; set; }
		/// <summary>The colour of cell texts that set none of their own.</summary>
		public MindFusion.Drawing.Brush CellTextBrush { get; set; }

		public RowCollection Rows { get; }
		public ColumnCollection Columns { get; }

		public int RowCount
		{
			get { return Rows.Count; }
			set { RedimTable(ColumnCount, value); }
		}

		public int ColumnCount
		{
			get { return Columns.Count; }
			set { RedimTable(value, RowCount); }
		}

		/// <summary>The width of new columns; setting it also sets the width of every column.</summary>
		public float ColumnWidth
		{
			get { return columnWidth; }
			set
			{
				columnWidth = value;
				foreach (Column column in Columns)
					column.Width = value;
				Invalidate();
			}
		}

		/// <summary>The first row shown under the caption.</summary>
		public int CurrentScrollRow
		{
			get { return currentScrollRow; }
			set
			{
				currentScrollRow = Math.Max(0, Math.Min(value, Math.Max(0, RowCount - 1)));
				foreach (DiagramLink link in GetAllLinks())
					link.UpdateFromNodes();
				Invalidate();
			}
		}

		/// <summary>The cell in the column and row.</summary>
		public Cell this[int column, int row]
		{
			get
			{
				if (column < 0 || column >= ColumnCount || row < 0 || row >= RowCount)
					throw new ArgumentOutOfRangeException(column < 0 || column >= ColumnCount ? nameof(column) : nameof(row));
				return cells[row * ColumnCount + column];
			}
		}

		/// <summary>Sets the number of columns and rows, keeping the cells that remain.</summary>
		public void RedimTable(int columns, int rows)
		{
			columns = Math.Max(0, columns);
			rows = Math.Max(0, rows);
			int oldColumns = Columns.Count, oldRows = Rows.Count;
			var old = new List<Cell>(cells);
			cells.Clear();
			for (int r = 0; r < rows; r++)
				for (int c = 0; c < columns; c++)
					cells.Add(r < oldRows && c < oldColumns ? old[r * oldColumns + c] : new Cell(this));
			while (Columns.Count > columns)
				Columns.RemoveAt(Columns.Count - 1);
			while (Columns.Count < columns)
				Columns.Add(new Column(this) { Width = columnWidth });
			while (Rows.Count > rows)
				Rows.RemoveAt(Rows.Count - 1);
			while (Rows.Count < rows)
				Rows.Add(new Row(this));
			Invalidate();
		}

		/// <summary>Appends an empty row and returns its index.</summary>
		public int AddRow()
		{
			RedimTable(ColumnCount, RowCount + 1);
			return RowCount - 1;
		}

		/// <summary>Removes the row and its cells; the rows below move up.</summary>
		public void DeleteRow(int row)
		{
			if (row < 0 || row >= RowCount)
				throw new ArgumentOutOfRangeException(nameof(row));
			cells.RemoveRange(row * ColumnCount, ColumnCount);
			Rows.RemoveAt(row);
			if (currentScrollRow >= RowCount)
				currentScrollRow = Math.Max(0, RowCount - 1);
			foreach (DiagramLink link in GetAllLinks())
			{
				// A link on the deleted row goes with it; one on a row below keeps its row, now one up.
				if (link.Origin == this && link.OriginIndex == row || link.Destination == this && link.DestinationIndex == row)
				{
					Parent?.Links.Remove(link);
					continue;
				}
				if (link.Origin == this && link.OriginIndex > row)
					link.OriginIndex--;
				if (link.Destination == this && link.DestinationIndex > row)
					link.DestinationIndex--;
				link.UpdateFromNodes();
			}
			Invalidate();
		}

		/// <summary>Sizes the columns to their widest text and image and the node to its rows.</summary>
		public void ResizeToFitText(bool fitWidth)
		{
			using (var bitmap = new Bitmap(1, 1))
			using (Graphics gdi = Graphics.FromImage(bitmap))
			{
				// Measured through IGraphics: libgdiplus measures text in pixels whatever the page unit.
				gdi.PageUnit = MeasureUnit.GraphicsUnit;
				IGraphics g = new GdiGraphics(gdi);
				float width = 0;
				for (int c = 0; c < ColumnCount; c++)
				{
					float w = 0;
					for (int r = 0; r < RowCount; r++)
					{
						Cell cell = this[c, r];
						if (cell.ColumnSpan > 1)
							continue;
						if (!string.IsNullOrEmpty(cell.Text))
							w = Math.Max(w, g.MeasureString(cell.Text, EffectiveFont).Width + 1);
						if (cell.Image != null)
							w = Math.Max(w, cell.Image.Width / MeasureUnit.PixelsPerUnit(96));
					}
					Columns[c].Width = Math.Max(w, 1);
					width += Columns[c].Width;
				}
				float captionWidth = string.IsNullOrEmpty(Caption) ? 0 : g.MeasureString(Caption, EffectiveFont).Width + 2;
				width = Math.Max(width, captionWidth);
				if (fitWidth && ColumnCount > 0)
					Columns[ColumnCount - 1].Width += Math.Max(0, Bounds.Width - width);
				Bounds = new RectangleF(Bounds.X, Bounds.Y, fitWidth ? Math.Max(width, Bounds.Width) : width,
					CaptionHeight + RowCount * RowHeight);
			}
		}

		/// <summary>The column widths in use: auto-width columns share what the fixed ones leave.</summary>
		internal float[] GetColumnWidths()
		{
			var widths = new float[ColumnCount];
			float fixedWidth = 0;
			int autoColumns = 0;
			for (int c = 0; c < ColumnCount; c++)
			{
				if (Columns[c].ColumnStyle == ColumnStyle.AutoWidth)
					autoColumns++;
				else
					fixedWidth += widths[c] = Columns[c].Width;
			}
			float share = autoColumns > 0 ? Math.Max(0, Bounds.Width - fixedWidth) / autoColumns : 0;
			for (int c = 0; c < ColumnCount; c++)
				if (Columns[c].ColumnStyle == ColumnStyle.AutoWidth)
					widths[c] = share;
			// Without auto-width columns the last column takes the width the others leave.
			if (autoColumns == 0 && ColumnCount > 0)
				widths[ColumnCount - 1] += Math.Max(0, Bounds.Width - fixedWidth);
			return widths;
		}

		/// <summary>The row's rectangle in diagram coordinates, as it is shown under the caption.</summary>
		internal RectangleF GetRowRect(int row)
		{
			RectangleF b = Bounds;
			// Rows under a folded header are not shown; they lie above the caption like rows scrolled away.
			if (!IsRowShown(row))
				return new RectangleF(b.X, b.Y - RowHeight, b.Width, RowHeight);
			return new RectangleF(b.X, b.Y + CaptionHeight + (ShownIndex(row) - currentScrollRow) * RowHeight, b.Width, RowHeight);
		}

		/// <summary>The cell's rectangle in diagram coordinates, including the columns it spans.</summary>
		internal RectangleF GetCellRect(int column, int row)
		{
			float[] widths = GetColumnWidths();
			float x = Bounds.X + RowIndent(row);
			for (int c = 0; c < column; c++)
				x += widths[c];
			float w = 0;
			int span = Math.Max(1, this[column, row].ColumnSpan);
			for (int c = column; c < Math.Min(ColumnCount, column + span); c++)
				w += widths[c];
			if (column + span >= ColumnCount)
				w = Math.Max(0, w - RowIndent(row));
			RectangleF rowRect = GetRowRect(row);
			return new RectangleF(x, rowRect.Y, w, rowRect.Height);
		}

		/// <summary>Whether the point lies in the caption.</summary>
		internal bool HitTestCaption(PointF point)
		{
			RectangleF b = Bounds;
			return new RectangleF(b.X, b.Y, b.Width, CaptionHeight).Contains(point);
		}

		/// <summary>The shown cell under the point as (column, row), or false when there is none.</summary>
		internal bool GetCellAt(PointF point, out int column, out int row)
		{
			column = row = -1;
			RectangleF b = Bounds;
			if (!b.Contains(point) || point.Y < b.Y + CaptionHeight)
				return false;
			int r = RowAtShownIndex(currentScrollRow + (int)Math.Floor((point.Y - b.Y - CaptionHeight) / RowHeight));
			if (r < 0 || r >= RowCount)
				return false;
			float[] widths = GetColumnWidths();
			float x = b.X + RowIndent(r);
			for (int c = 0; c < ColumnCount; x += widths[c], c++)
			{
				if (point.X < x || point.X >= x + widths[c])
					continue;
				// A cell covered by a span to its left belongs to the spanning cell.
				column = c;
				for (int s = 0; s < c; s++)
				{
					if (!IsCovered(s, r) && s + this[s, r].ColumnSpan > c)
					{
						column = s;
						break;
					}
				}
				row = r;
				return true;
			}
			return false;
		}

		/// <summary>The node's own anchors, then each shown row's anchors placed on the row.</summary>
		internal override List<KeyValuePair<AnchorPoint, PointF>> GetAnchors()
		{
			List<KeyValuePair<AnchorPoint, PointF>> anchors = base.GetAnchors();
			RectangleF b = Bounds;
			for (int r = 0; r < RowCount; r++)
			{
				AnchorPattern pattern = Rows[r].AnchorPattern;
				if (pattern == null)
					continue;
				RectangleF rowRect = GetRowRect(r);
				// Rows scrolled out of sight keep their anchors on the caption.
				if (rowRect.Y < b.Y + CaptionHeight || rowRect.Bottom > b.Bottom + 0.01f)
					rowRect = new RectangleF(b.X, b.Y, b.Width, CaptionHeight);
				foreach (AnchorPoint point in pattern.Points)
					anchors.Add(new KeyValuePair<AnchorPoint, PointF>(point, point.GetPosition(rowRect)));
			}
			return anchors;
		}

		/// <summary>The middle of the row's side that faces the point, or null when there is no such row.</summary>
		internal PointF? GetRowEnd(int row, PointF toward)
		{
			if (row < 0 || row >= RowCount)
				return null;
			RectangleF b = Bounds, rowRect = GetRowRect(row);
			// Rows scrolled out of sight are joined at the caption, as their anchors are.
			if (rowRect.Y < b.Y + CaptionHeight || rowRect.Bottom > b.Bottom + 0.01f)
				rowRect = new RectangleF(b.X, b.Y, b.Width, CaptionHeight);
			return new PointF(toward.X < b.X + b.Width / 2 ? b.Left : b.Right, rowRect.Y + rowRect.Height / 2);
		}

		private GraphicsPath CreateOutline(RectangleF rect)
		{
			var path = new GraphicsPath();
			float r = Math.Min(Math.Min(rect.Width, rect.Height) / 2, 3 * (Parent != null ? Parent.RoundRectFactor : 1));
			if (Shape == SimpleShape.RoundedRectangle && r > 0)
			{
				path.AddArc(rect.X, rect.Y, 2 * r, 2 * r, 180, 90);
				path.AddArc(rect.Right - 2 * r, rect.Y, 2 * r, 2 * r, 270, 90);
				path.AddArc(rect.Right - 2 * r, rect.Bottom - 2 * r, 2 * r, 2 * r, 0, 90);
				path.AddArc(rect.X, rect.Bottom - 2 * r, 2 * r, 2 * r, 90, 90);
				path.CloseFigure();
			}
			else
			{
				path.AddRectangle(rect);
			}
			return path;
		}

		public override bool HitTest(PointF point)
		{
			using (GraphicsPath path = CreateOutline(Bounds))
				return Bounds.Contains(point) && path.IsVisible(point);
		}

		/// <summary>Draws the fill, the caption, the shown cells with their frames, and the outline.</summary>
		public override void DrawLocal(IGraphics graphics, RenderOptions options)
		{
			RectangleF rect = GetLocalBounds();
			RectangleF b = Bounds;
			using (GraphicsPath outline = CreateOutline(rect))
			{
				using (System.Drawing.Brush fill = EffectiveBrush.CreateGdiBrush(rect))
					graphics.FillPath(fill, outline);
				var state = graphics.Save();
				graphics.SetClip(outline);
				var caption = new RectangleF(0, 0, rect.Width, CaptionHeight);
				if (CaptionBackBrush != null)
					using (System.Drawing.Brush fill = CaptionBackBrush.CreateGdiBrush(caption))
						graphics.FillRectangle(fill, caption);
				if (options.EnableText && !string.IsNullOrEmpty(Caption) && CaptionHeight > 0)
				{
					Color color = CaptionBrush?.MainColor ?? TextColor;
					using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
						DrawText(graphics, Caption, color, caption, format);
				}
				graphics.IntersectClip(new RectangleF(0, CaptionHeight, rect.Width, Math.Max(0, rect.Height - CaptionHeight)));
				for (int r = 0; r < RowCount; r++)
				{
					if (!IsRowShown(r) || ShownIndex(r) < currentScrollRow)
						continue;
					RectangleF rowRect = GetRowRect(r);
					if (rowRect.Y - b.Y >= rect.Height)
						break;
					for (int c = 0; c < ColumnCount; c++)
					{
						if (IsCovered(c, r))
							continue;
						RectangleF cellRect = GetCellRect(c, r);
						cellRect.Offset(-b.X, -b.Y);
						this[c, r].Draw(graphics, cellRect, options);
					}
					if (Rows[r].Header)
						DrawHeaderButton(graphics, rowRect.Y - b.Y, Rows[r].Expanded);
				}
				graphics.Restore(state);
				using (System.Drawing.Pen pen = EffectivePen.CreateGdiPen(graphics))
				{
					graphics.DrawPath(pen, outline);
					if (CaptionHeight > 0 && CaptionHeight < rect.Height)
						graphics.DrawLine(pen, 0, CaptionHeight, rect.Width, CaptionHeight);
				}
			}
		}

		/// <summary>Whether a cell to the left spans over this one.</summary>
		private bool IsCovered(int column, int row)
		{
			for (int c = 0; c < column; c++)
				if (this[c, row].ColumnSpan > column - c)
					return true;
			return false;
		}

		/// <summary>A table cell: text, image, own text format and brushes; it can be edited in place.</summary>
		public class Cell : InplaceEditable
		{
			internal Cell(TableNode table)
			{
				Table = table;
				TextFormat = (StringFormat)table.TextFormat.Clone();
			}

			public TableNode Table { get; }
			public string Text { get; set; } = "";
			public System.Drawing.Image Image { get; set; }
			public ImageAlign ImageAlign { get; set; } = ImageAlign.Center;
			public StringFormat TextFormat { get; set; }
			public MindFusion.Drawing.Brush Brush { get; set; }
			public MindFusion.Drawing.Brush TextBrush { get; set; }
			public object Tag { get; set; }
			public string ToolTip { get; set; }
			public int ColumnSpan { get; set; } = 1;

			internal void CopyFrom(Cell other)
			{
				Text = other.Text;
				Image = other.Image;
				ImageAlign = other.ImageAlign;
				TextFormat = (StringFormat)other.TextFormat.Clone();
				Brush = other.Brush;
				TextBrush = other.TextBrush;
				Tag = other.Tag;
				ToolTip = other.ToolTip;
				ColumnSpan = other.ColumnSpan;
			}

			/// <summary>The column and row of the cell in its table.</summary>
			internal bool Locate(out int column, out int row)
			{
				int index = Table.cells.IndexOf(this);
				column = index >= 0 ? index % Table.ColumnCount : -1;
				row = index >= 0 ? index / Table.ColumnCount : -1;
				return index >= 0;
			}

			internal void Draw(IGraphics graphics, RectangleF rect, RenderOptions options)
			{
				if (Brush != null)
					using (System.Drawing.Brush fill = Brush.CreateGdiBrush(rect))
						graphics.FillRectangle(fill, rect);
				if (Image != null && options.EnableImages)
					graphics.DrawImage(Image, Geometry.AlignImage(Image, rect, ImageAlign, graphics));
				if (options.EnableText && !string.IsNullOrEmpty(Text))
				{
					Color color = (TextBrush ?? Table.CellTextBrush)?.MainColor ?? Table.TextColor;
					Table.DrawText(graphics, Text, color, rect, TextFormat);
				}
				DrawFrame(graphics, rect);
			}

			private void DrawFrame(IGraphics graphics, RectangleF rect)
			{
				switch (Table.CellFrameStyle)
				{
					case CellFrameStyle.Simple:
						using (var pen = new System.Drawing.Pen(Table.EffectivePen.Color, 0))
							graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
						break;
					case CellFrameStyle.Flat:
						using (var pen = new System.Drawing.Pen(Color.FromArgb(128, Color.Gray), 0))
						{
							graphics.DrawLine(pen, rect.X, rect.Bottom, rect.Right, rect.Bottom);
							graphics.DrawLine(pen, rect.Right, rect.Y, rect.Right, rect.Bottom);
						}
						break;
					case CellFrameStyle.RaisedOuter:
						using (var light = new System.Drawing.Pen(Color.White, 0))
						using (var dark = new System.Drawing.Pen(Color.Gray, 0))
						{
							graphics.DrawLine(light, rect.X, rect.Y, rect.Right, rect.Y);
							graphics.DrawLine(light, rect.X, rect.Y, rect.X, rect.Bottom);
							graphics.DrawLine(dark, rect.X, rect.Bottom, rect.Right, rect.Bottom);
							graphics.DrawLine(dark, rect.Right, rect.Y, rect.Right, rect.Bottom);
						}
						break;
				}
			}

			/// <summary>The cell's rectangle in diagram coordinates; the item argument is not needed for a cell.</summary>
			public RectangleF GetEditRect(DiagramItem item, PointF mousePosition)
			{
				int column, row;
				return Locate(out column, out row) ? Table.GetCellRect(column, row) : RectangleF.Empty;
			}

			public string GetTextToEdit() => Text;

			public void SetEditedText(string newText)
			{
				Text = newText;
				Table.Invalidate();
			}
		}

		public class Row
		{
			internal Row(TableNode table)
			{
				Table = table;
			}

			public TableNode Table { get; }
			/// <summary>Anchor points in percent of the row's rectangle.</summary>
			public AnchorPattern AnchorPattern { get; set; }
			public bool Header { get; set; }
			public bool Expanded { get; set; } = true;
		}

		public class Column
		{
			internal Column(TableNode table)
			{
				Table = table;
			}

			public TableNode Table { get; }
			public float Width { get; set; }
			public ColumnStyle ColumnStyle { get; set; } = ColumnStyle.FixedWidth;
		}

		public class RowCollection : List<Row>
		{
			internal RowCollection(TableNode table)
			{
			}
		}

		public class ColumnCollection : List<Column>
		{
			internal ColumnCollection(TableNode table)
			{
			}
		}
	}
}
