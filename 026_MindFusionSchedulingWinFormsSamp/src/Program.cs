/*
 * Entry point: runs MainForm's message loop until that window closes.
 */
using System;
using System.Windows.Forms;

namespace MindFusion.Scheduling.WinForms.Samples.CS.DragDrop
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
