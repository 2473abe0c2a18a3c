/*
 * Enables visual styles, then runs MainForm as the application's main window.
 */
using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Routing
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
