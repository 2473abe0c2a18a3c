namespace MindFusion.Diagramming.WinForms.Samples.CS.PdfExporter
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Contains an entry point for the application.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
