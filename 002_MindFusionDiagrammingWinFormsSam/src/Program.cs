using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.SequenceDiagram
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
			// This must run before any control is created, or it throws.
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
