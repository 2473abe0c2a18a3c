using System;
using System.Windows.Forms;

namespace SpecialtyCharts
{
    static class Program
    {
        /// <summary>
        /// The main thread must be STA for Windows Forms OLE features.
        /// </summary>
        [STAThread]
        static void Main() => Application.Run(new MainForm());
    }
}
