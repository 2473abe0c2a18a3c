// Stand-in for the diagram library's WinForms controls namespace, which part 004 imports without
// using anything from it.
namespace MindFusion.Diagramming.WinForms.Controls
{
	internal static class NamespaceMarker
	{
	}
}
