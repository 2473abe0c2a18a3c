using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.VisioStencils
{
	///<summary>
	/// Sample application that demonstrates the drag-and-drop 
	/// integration between the NodeListView and DiagramView controls.
	///</summary>
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.EnableVisualStyles();
			// Must run before any window is created.
			Application.SetCompatibleTextRenderingDefault(false);
			// Blocks until the main form closes.
			Application.Run(new MainForm());
		}
	}
}
