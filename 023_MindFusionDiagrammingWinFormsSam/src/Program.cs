using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
	/// <summary>
	/// Summary description for Program.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
            // Both calls must run before the first form is created, so the order matters here.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
