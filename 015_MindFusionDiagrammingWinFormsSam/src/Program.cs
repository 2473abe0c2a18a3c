using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Ternary
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// These settings must be made before the first form is created.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
