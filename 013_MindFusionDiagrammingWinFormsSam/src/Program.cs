namespace MindFusion.Diagramming.WinForms.Samples.VB.CopyPaste {
    static class Program {
        /// <summary>
        /// An STA thread is needed for the clipboard calls that copy and paste use.
        /// </summary>
        [System.STAThread]
        static void Main() {
            System.Windows.Forms.Application.Run(new MainForm());
        }
    }
}
