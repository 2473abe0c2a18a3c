using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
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
			// Must run before the first window is created; Windows Forms throws otherwise.
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
