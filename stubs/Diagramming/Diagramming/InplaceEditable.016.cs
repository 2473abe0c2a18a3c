// Stand-in for the diagram library's in-place editing interface, written from the parts' calls
// (part 016's table cells implement it; part 022 implements it on its own nodes).
using System.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>Something whose text the view can edit in place.</summary>
	public interface InplaceEditable
	{
		/// <summary>The area of the editor, in diagram coordinates.</summary>
		RectangleF GetEditRect(DiagramItem item, PointF mousePosition);

		string GetTextToEdit();

		void SetEditedText(string newText);
	}
}
