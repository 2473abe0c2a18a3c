// Stand-in for the diagram library's WinForms view: copy, cut and paste of the selection, written from
// the parts' calls. The items go to the system clipboard as the text of a diagram document (under Mono
// an X selection, readable by other programs while this one runs); the process also keeps its own copy
// for when the system clipboard cannot be used.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		/// <summary>The last copy made in this process, shared by every view.</summary>
		private static string processClipboard;

		/// <summary>Puts the selected nodes and the selected links between them on the clipboard; with
		/// persistent the data is meant to stay there after the program ends. False when no node is selected.</summary>
		public bool CopyToClipboard(bool persistent)
		{
			string document = diagram.CopySelection();
			if (document == null)
				return false;
			processClipboard = document;
			try
			{
				Clipboard.SetDataObject(new DataObject(DataFormats.UnicodeText, document), persistent);
			}
			catch (Exception e) when (e is ExternalException || e is ThreadStateException)
			{
				// The process's own copy still serves pastes here.
			}
			return true;
		}

		/// <summary>Copies the selection to the clipboard and removes it from the diagram.</summary>
		public bool CutToClipboard(bool persistent)
		{
			if (!CopyToClipboard(persistent))
				return false;
			diagram.RemoveSelection();
			return true;
		}

		/// <summary>Adds copies of the clipboard's items moved by (offsetX, offsetY); with select they
		/// become the selection. False when the clipboard holds no diagram items.</summary>
		public bool PasteFromClipboard(float offsetX, float offsetY, bool select)
		{
			string document = ReadClipboard();
			if (document == null)
				return false;
			try
			{
				return diagram.PasteItems(document, offsetX, offsetY, select).Count > 0;
			}
			catch (FileLoadException)
			{
				// Text copied by something else is not pasted.
				return false;
			}
		}

		/// <summary>The system clipboard's text, or the process's own copy when that holds none or cannot be read.</summary>
		private static string ReadClipboard()
		{
			try
			{
				string text = Clipboard.GetText();
				if (!string.IsNullOrEmpty(text))
					return text;
			}
			catch (Exception e) when (e is ExternalException || e is ThreadStateException)
			{
			}
			return processClipboard;
		}
	}
}
