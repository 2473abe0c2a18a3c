// Stand-in for the diagram library's WinForms view: the smoothing setting part 013 makes, written from its call.
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		/// <summary>The view paints either anti-aliased (AntiAlias, HighQuality) or not.</summary>
		public SmoothingMode SmoothingMode
		{
			get { return AntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.Default; }
			set { AntiAlias = value == SmoothingMode.AntiAlias || value == SmoothingMode.HighQuality; }
		}
	}
}
