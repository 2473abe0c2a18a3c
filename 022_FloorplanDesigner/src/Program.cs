/*
 * Starts the WinForms application: it enables visual styles, sets the default text rendering and
 * runs FormMain's message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace FloorplanDesigner
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
