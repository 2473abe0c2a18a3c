// Stand-in for the spreadsheet library's WorkbookView control, written from the parts' calls: it draws the
// active worksheet's grid, cells and charts with scroll bars, sheet tabs below and a selected cell.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Spreadsheet.Charts;

namespace MindFusion.Spreadsheet
{
    public class WorkbookView : Control
    {
        private const int RowHeaderWidth = 40, ColumnHeaderHeight = 20, TabHeight = 24;
        private readonly HScrollBar hScroll = new HScrollBar();
        private readonly VScrollBar vScroll = new VScrollBar();
        private Workbook workbook;
        private Worksheet activeWorksheet;
        private int selectedColumn, selectedRow;

        public WorkbookView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
            hScroll.ValueChanged += (s, e) => Invalidate();
            vScroll.ValueChanged += (s, e) => Invalidate();
            Controls.Add(hScroll);
            Controls.Add(vScroll);
        }

        public Workbook Workbook
        {
            get => workbook;
            set
            {
                if (workbook != null)
                    workbook.Changed -= OnWorkbookChanged;
                workbook = value;
                if (workbook != null)
                    workbook.Changed += OnWorkbookChanged;
                OnWorkbookChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Grid lines are drawn over cells that have a background fill.</summary>
        public bool DrawFilledCellBorders { get; set; } = true;
        /// <summary>Marks in the headers where rows or columns are hidden.</summary>
        public bool ShowHiddenHeaderIndicators { get; set; } = true;
        /// <summary>Cells can be dragged to another place.</summary>
        public bool AllowMoveCells { get; set; } = true;
        /// <summary>Rows and columns can be dragged by their headers.</summary>
        public bool AllowMoveHeaders { get; set; } = true;

        public Worksheet ActiveWorksheet
        {
            get => activeWorksheet;
            set
            {
                if (value != null && value.Workbook != workbook)
                    throw new ArgumentException("The worksheet belongs to another workbook.");
                activeWorksheet = value;
                selectedColumn = selectedRow = 0;
                hScroll.Value = vScroll.Value = 0;
                UpdateScrollBars();
                Invalidate();
            }
        }

        private void OnWorkbookChanged(object sender, EventArgs e)
        {
            if (workbook == null)
                activeWorksheet = null;
            else if (activeWorksheet == null || workbook.Worksheets.IndexOf(activeWorksheet) < 0)
                activeWorksheet = workbook.Worksheets.Count > 0 ? workbook.Worksheets[0] : null;
            UpdateScrollBars();
            Invalidate();
        }

        // Positions inside the sheet, in pixels from the top-left of cell A1.
        private int ColumnWidth(int column) => (int)Math.Round(activeWorksheet.Columns[column].Width.ToPixels());
        private int RowHeight => (int)Math.Round(activeWorksheet.RowHeight.ToPixels());

        private int ColumnLeft(int column)
        {
            int x = 0;
            for (int c = 0; c < column; c++)
                x += ColumnWidth(c);
            return x;
        }

        private RectangleF ChartBounds(Chart chart) =>
            new RectangleF(ColumnLeft(chart.Column) + (float)chart.HorizontalOffset.ToPixels(),
                           chart.Row * RowHeight + (float)chart.VerticalOffset.ToPixels(),
                           (float)chart.Width.ToPixels(), (float)chart.Height.ToPixels());

        // Where cell A1's top-left corner is on the control, after scrolling.
        private Point Origin => new Point(RowHeaderWidth - hScroll.Value, ColumnHeaderHeight - vScroll.Value);

        private Rectangle GridArea => Rectangle.FromLTRB(RowHeaderWidth, ColumnHeaderHeight, Width - vScroll.Width, Height - TabHeight);

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            vScroll.SetBounds(Width - vScroll.Width, 0, vScroll.Width, Height - TabHeight);
            hScroll.SetBounds(Width / 2, Height - TabHeight + (TabHeight - hScroll.Height) / 2, Width / 2 - vScroll.Width, hScroll.Height);
            UpdateScrollBars();
        }

        /// <summary>The scroll ranges cover the used cells and the charts.</summary>
        private void UpdateScrollBars()
        {
            int right = 0, bottom = 0;
            if (activeWorksheet != null)
            {
                foreach (Chart chart in activeWorksheet.Drawing.Charts)
                {
                    RectangleF r = ChartBounds(chart);
                    right = Math.Max(right, (int)Math.Ceiling(r.Right));
                    bottom = Math.Max(bottom, (int)Math.Ceiling(r.Bottom));
                }
                foreach (Cell cell in activeWorksheet.Cells.Used)
                {
                    right = Math.Max(right, ColumnLeft(cell.Column + 1));
                    bottom = Math.Max(bottom, (cell.Row + 1) * RowHeight);
                }
            }
            Rectangle area = GridArea;
            SetRange(hScroll, right + 2 * ColumnWidthOrDefault - area.Width, area.Width);
            SetRange(vScroll, bottom + 2 * RowHeightOrDefault - area.Height, area.Height);
        }

        private int ColumnWidthOrDefault => activeWorksheet == null ? 64 : ColumnWidth(0);
        private int RowHeightOrDefault => activeWorksheet == null ? 20 : RowHeight;

        private static void SetRange(ScrollBar bar, int overflow, int page)
        {
            page = Math.Max(1, page);
            bar.Enabled = overflow > 0;
            bar.LargeChange = page;
            bar.SmallChange = 20;
            bar.Maximum = Math.Max(0, overflow) + page - 1;
            bar.Value = Math.Min(bar.Value, Math.Max(0, overflow));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            if (workbook == null)
                return;
            if (activeWorksheet != null)
                PaintSheet(g);
            PaintTabs(g, Height - TabHeight);
        }

        private void PaintSheet(Graphics g)
        {
            Rectangle area = GridArea;
            Point o = Origin;
            using (var gridPen = new Pen(Color.FromArgb(218, 220, 224)))
            using (var headerBrush = new SolidBrush(Color.FromArgb(240, 240, 240)))
            using (var selectedHeaderBrush = new SolidBrush(Color.FromArgb(211, 227, 253)))
            using (var left = new StringFormat { LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
            using (var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
            using (var centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                // Grid lines, cells, the selection and the charts, clipped to the grid area.
                g.SetClip(area);
                int firstRow = (area.Top - o.Y) / RowHeight, lastRow = (area.Bottom - o.Y) / RowHeight;
                for (int r = firstRow; r <= lastRow + 1; r++)
                    g.DrawLine(gridPen, area.Left, o.Y + r * RowHeight, area.Right, o.Y + r * RowHeight);
                for (int c = 0, x = o.X; x < area.Right; x += ColumnWidth(c), c++)
                {
                    g.DrawLine(gridPen, x, area.Top, x, area.Bottom);
                    for (int r = firstRow; r <= lastRow; r++)
                    {
                        Cell cell = activeWorksheet.Cells.Find(c, r);
                        if (cell != null && cell.Data != null)
                            g.DrawString(cell.Text, Font, Brushes.Black, new RectangleF(x + 2, o.Y + r * RowHeight, ColumnWidth(c) - 4, RowHeight),
                                cell.Data is string ? left : right);
                    }
                }
                using (var selectionPen = new Pen(Color.FromArgb(26, 115, 232), 2))
                    g.DrawRectangle(selectionPen, o.X + ColumnLeft(selectedColumn), o.Y + selectedRow * RowHeight, ColumnWidth(selectedColumn), RowHeight);
                foreach (Chart chart in activeWorksheet.Drawing.Charts)
                {
                    RectangleF r = ChartBounds(chart);
                    r.Offset(o);
                    chart.Draw(g, r);
                    g.SetClip(area);
                }

                // Column and row headers.
                g.SetClip(new Rectangle(RowHeaderWidth, 0, area.Width, ColumnHeaderHeight));
                g.FillRectangle(headerBrush, 0, 0, Width, ColumnHeaderHeight);
                for (int c = 0, x = o.X; x < area.Right; x += ColumnWidth(c), c++)
                {
                    var header = new Rectangle(x, 0, ColumnWidth(c), ColumnHeaderHeight);
                    if (c == selectedColumn)
                        g.FillRectangle(selectedHeaderBrush, header);
                    g.DrawString(CellCollection.ColumnName(c), Font, Brushes.Black, header, centre);
                    g.DrawLine(gridPen, x, 0, x, ColumnHeaderHeight);
                }
                g.SetClip(new Rectangle(0, ColumnHeaderHeight, RowHeaderWidth, area.Height));
                g.FillRectangle(headerBrush, 0, 0, RowHeaderWidth, Height);
                for (int r = firstRow; r <= lastRow; r++)
                {
                    var header = new Rectangle(0, o.Y + r * RowHeight, RowHeaderWidth, RowHeight);
                    if (r == selectedRow)
                        g.FillRectangle(selectedHeaderBrush, header);
                    g.DrawString((r + 1).ToString(), Font, Brushes.Black, header, centre);
                    g.DrawLine(gridPen, 0, header.Top, RowHeaderWidth, header.Top);
                }
                g.ResetClip();
                g.FillRectangle(headerBrush, 0, 0, RowHeaderWidth, ColumnHeaderHeight);
            }
        }

        private Rectangle TabBounds(Graphics g, int index)
        {
            int x = 4;
            for (int i = 0; ; i++)
            {
                int w = (int)g.MeasureString(workbook.Worksheets[i].Name, Font).Width + 20;
                if (i == index)
                    return new Rectangle(x, Height - TabHeight, w, TabHeight - 2);
                x += w + 2;
            }
        }

        private void PaintTabs(Graphics g, int top)
        {
            g.FillRectangle(SystemBrushes.Control, 0, top, Width, TabHeight);
            using (var bold = new Font(Font, FontStyle.Bold))
            using (var centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            {
                for (int i = 0; i < workbook.Worksheets.Count; i++)
                {
                    Worksheet sheet = workbook.Worksheets[i];
                    Rectangle tab = TabBounds(g, i);
                    bool active = sheet == activeWorksheet;
                    g.FillRectangle(active ? Brushes.White : SystemBrushes.ControlLight, tab);
                    g.DrawRectangle(SystemPens.ControlDark, tab);
                    g.DrawString(sheet.Name, active ? bold : Font, Brushes.Black, tab, centre);
                }
                // The selected cell's name and content, left of the horizontal scroll bar.
                if (activeWorksheet != null)
                    g.DrawString(CellCollection.NameOf(selectedColumn, selectedRow) + ": " +
                        activeWorksheet.Cells.Find(selectedColumn, selectedRow)?.Text, Font, Brushes.Black,
                        new RectangleF(0, top, hScroll.Left - 8, TabHeight), right);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (workbook == null || e.Button != MouseButtons.Left)
                return;
            if (e.Y >= Height - TabHeight)
            {
                using (Graphics g = CreateGraphics())
                    for (int i = 0; i < workbook.Worksheets.Count; i++)
                        if (TabBounds(g, i).Contains(e.Location))
                            ActiveWorksheet = workbook.Worksheets[i];
                return;
            }
            if (activeWorksheet == null || !GridArea.Contains(e.Location))
                return;
            var p = new Point(e.X - Origin.X, e.Y - Origin.Y);
            if (activeWorksheet.Drawing.Charts.Any(chart => ChartBounds(chart).Contains(p)))
                return;
            int column = 0;
            for (int x = ColumnWidth(0); x <= p.X; x += ColumnWidth(column))
                column++;
            SelectCell(column, p.Y / RowHeight);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollBar bar = ModifierKeys == Keys.Shift ? (ScrollBar)hScroll : vScroll;
            if (bar.Enabled)
                bar.Value = Math.Max(0, Math.Min(bar.Maximum - bar.LargeChange + 1, bar.Value - e.Delta / 120 * 3 * RowHeightOrDefault));
        }

        private void SelectCell(int column, int row)
        {
            selectedColumn = Math.Max(0, column);
            selectedRow = Math.Max(0, row);
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData) =>
            keyData is Keys.Left || keyData is Keys.Right || keyData is Keys.Up || keyData is Keys.Down || base.IsInputKey(keyData);

        /// <summary>
        /// Only the arrow keys do anything in this stub, moving the selected cell; typing does not
        /// start editing the cell, as it does in the library's view.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (activeWorksheet == null)
                return;
            switch (e.KeyCode)
            {
                case Keys.Left: SelectCell(selectedColumn - 1, selectedRow); break;
                case Keys.Right: SelectCell(selectedColumn + 1, selectedRow); break;
                case Keys.Up: SelectCell(selectedColumn, selectedRow - 1); break;
                case Keys.Down: SelectCell(selectedColumn, selectedRow + 1); break;
            }
        }
    }
}
