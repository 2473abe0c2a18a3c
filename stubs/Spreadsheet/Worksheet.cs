// Stand-in for the spreadsheet library's Worksheet, its cells, columns and drawing layer, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MindFusion.Spreadsheet.Charts;

namespace MindFusion.Spreadsheet
{
    public class Worksheet
    {
        private string name;
        private int initCount;

        internal Worksheet(Workbook workbook, string name)
        {
            Workbook = workbook;
            this.name = name;
            Cells = new CellCollection(this);
            Columns = new ColumnCollection(this);
            Drawing = new WorksheetDrawing(this);
        }

        public Workbook Workbook { get; }

        public string Name
        {
            get => name;
            set
            {
                Workbook.Worksheets.CheckName(value, this);
                name = value;
                OnChanged();
            }
        }

        public CellCollection Cells { get; }
        public ColumnCollection Columns { get; }
        public WorksheetDrawing Drawing { get; }

        /// <summary>Default height of every row.</summary>
        internal Measure RowHeight { get; } = Measure.Point(15);

        public void BeginInit() => initCount++;

        public void EndInit()
        {
            initCount--;
            OnChanged();
        }

        internal void OnChanged()
        {
            if (initCount == 0)
                Workbook.OnChanged();
        }
    }

    public class Cell
    {
        private readonly Worksheet worksheet;
        private object data;

        internal Cell(Worksheet worksheet, int column, int row)
        {
            this.worksheet = worksheet;
            Column = column;
            Row = row;
        }

        public int Column { get; }
        public int Row { get; }

        public object Data
        {
            get => data;
            set
            {
                data = value;
                worksheet.OnChanged();
            }
        }

        /// <summary>The data as shown in the grid.</summary>
        public string Text => Convert.ToString(data, CultureInfo.CurrentCulture) ?? "";

        /// <summary>The data as a number; NaN when it is empty or not a number.</summary>
        public double Number
        {
            get
            {
                if (data is IConvertible c && !(data is string))
                    return c.ToDouble(CultureInfo.InvariantCulture);
                return double.TryParse(data as string, NumberStyles.Float, CultureInfo.CurrentCulture, out double d)
                    ? d : double.NaN;
            }
        }
    }

    public class CellCollection
    {
        private readonly Worksheet worksheet;
        private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();

        internal CellCollection(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        /// <summary>The cell in the given column and row (both from 0).</summary>
        public Cell this[int column, int row]
        {
            get
            {
                if (column < 0 || row < 0)
                    throw new ArgumentOutOfRangeException(column < 0 ? "column" : "row");
                long key = ((long)row << 32) | (uint)column;
                if (!cells.TryGetValue(key, out Cell cell))
                    cells[key] = cell = new Cell(worksheet, column, row);
                return cell;
            }
        }

        /// <summary>The cell named like "B2".</summary>
        public Cell this[string name]
        {
            get
            {
                Parse(name, out int column, out int row);
                return this[column, row];
            }
        }

        /// <summary>The cells that hold data.</summary>
        public IEnumerable<Cell> Used => cells.Values.Where(c => c.Data != null);

        /// <summary>The cell if it was ever touched, else null (reading does not create cells).</summary>
        internal Cell Find(int column, int row) =>
            cells.TryGetValue(((long)row << 32) | (uint)column, out Cell cell) ? cell : null;

        public static string ColumnName(int column)
        {
            string s = "";
            for (column++; column > 0; column = (column - 1) / 26)
                s = (char)('A' + (column - 1) % 26) + s;
            return s;
        }

        public static string NameOf(int column, int row) => ColumnName(column) + (row + 1);

        /// <summary>Reads a cell name like "AB12" into column and row indices from 0.</summary>
        public static void Parse(string name, out int column, out int row)
        {
            string s = (name ?? "").Trim().ToUpperInvariant();
            int i = 0;
            column = 0;
            for (; i < s.Length && s[i] >= 'A' && s[i] <= 'Z'; i++)
                column = column * 26 + (s[i] - 'A' + 1);
            if (i == 0 || i == s.Length || !int.TryParse(s.Substring(i), NumberStyles.None, CultureInfo.InvariantCulture, out row) || row < 1)
                throw new FormatException("Not a cell name: '" + name + "'.");
            column--;
            row--;
        }
    }

    public class Column
    {
        private readonly Worksheet worksheet;
        private Measure width = Measure.Point(48);

        internal Column(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public Measure Width
        {
            get => width;
            set
            {
                width = value;
                worksheet.OnChanged();
            }
        }
    }

    public class ColumnCollection
    {
        private readonly Worksheet worksheet;
        private readonly Dictionary<int, Column> columns = new Dictionary<int, Column>();

        internal ColumnCollection(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public Column this[int index]
        {
            get
            {
                if (!columns.TryGetValue(index, out Column column))
                    columns[index] = column = new Column(worksheet);
                return column;
            }
        }
    }

    /// <summary>The layer of a worksheet that holds its charts.</summary>
    public class WorksheetDrawing
    {
        private readonly Worksheet worksheet;
        private readonly List<Chart> charts = new List<Chart>();

        internal WorksheetDrawing(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public IList<Chart> Charts => charts.AsReadOnly();

        /// <summary>Adds a chart whose top-left corner sits in the given cell.</summary>
        public Chart AddChart(int column, int row)
        {
            var chart = new Chart(worksheet, column, row);
            charts.Add(chart);
            worksheet.OnChanged();
            return chart;
        }
    }
}
