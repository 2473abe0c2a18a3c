namespace MindFusion.Diagramming.WinForms.Samples.CS.Reflections
{
	/// <summary>The library's shape list under the name the designer uses.</summary>
	class ShapeListBox : MindFusion.Diagramming.WinForms.ShapeListBox
	{
	}
}
