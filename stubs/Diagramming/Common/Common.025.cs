// Stand-in for the namespace of the library's shared helpers, which part 025 imports without using any
// of its members; this placeholder only makes the namespace exist.
namespace MindFusion.Common
{
	internal static class NamespacePlaceholder
	{
	}
}
