using System;
using System.Windows.Forms;

namespace MindFusion.Pack.WinForms.Samples.CS.DiagramComponents
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			// Must run before the first window is created.
			Application.SetCompatibleTextRenderingDefault(false);
			// Blocks until MainForm closes, which ends the application.
			Application.Run(new MainForm());
		}
	}
}
