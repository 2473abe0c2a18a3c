using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	static class Program
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment for file dialogs, clipboard and drag and
		/// drop.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
