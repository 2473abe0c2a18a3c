// Stand-in for the spreadsheet library's Workbook and its worksheet collection, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace MindFusion.Spreadsheet
{
    public class Workbook : ISupportInitialize
    {
        private int initCount;

        public Workbook()
        {
            Worksheets = new WorksheetCollection(this);
        }

        public WorksheetCollection Worksheets { get; }

        /// <summary>Raised when a sheet is added or renamed, or a sheet's cells or charts change.</summary>
        public event EventHandler Changed;

        public void BeginInit() => initCount++;

        public void EndInit()
        {
            initCount--;
            OnChanged();
        }

        internal void OnChanged()
        {
            if (initCount == 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly Workbook workbook;
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count => sheets.Count;

        public Worksheet this[int index] => sheets[index];

        public Worksheet this[string name] => sheets.FirstOrDefault(s => s.Name == name);

        public Worksheet Add(string name)
        {
            CheckName(name, null);
            var sheet = new Worksheet(workbook, name);
            sheets.Add(sheet);
            workbook.OnChanged();
            return sheet;
        }

        internal int IndexOf(Worksheet sheet) => sheets.IndexOf(sheet);

        internal void CheckName(string name, Worksheet renamed)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A worksheet needs a name.");
            if (sheets.Any(s => s != renamed && string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("A worksheet named '" + name + "' already exists.");
        }

        public IEnumerator<Worksheet> GetEnumerator() => sheets.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
