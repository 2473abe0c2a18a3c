/*
 * Entry point that shows MainForm and runs its message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.ClassDiagram
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
