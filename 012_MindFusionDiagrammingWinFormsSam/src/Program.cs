namespace MindFusion.Diagramming.WinForms.Samples.CS.Tutorial1
{
    using System;
    using System.Windows.Forms;

    internal static class Program
    {
        /// <summary>
        /// Windows Forms requires an STA thread for OLE-based features like clipboard.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1());
        }
    }
}
