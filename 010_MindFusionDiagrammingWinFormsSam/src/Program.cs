using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LayeredLayout
{
    static class Program
    {
        /// <summary>
        /// The STA thread is required for OLE features such as clipboard and drag-drop.
        /// </summary>
        [STAThread]
        static void Main() => Application.Run(new MainForm());
    }
}
