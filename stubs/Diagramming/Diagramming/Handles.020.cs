// Stand-in for the diagram library's adjustment handle settings, written from part 020's calls
// (the minimum it needs; the view's handle work belongs with the mouse interaction).
using System;

namespace MindFusion.Diagramming
{
	/// <summary>Which handles of a node the user may drag.</summary>
	[Flags]
	public enum AdjustmentHandles
	{
		None = 0, Move = 1
	}

	/// <summary>How a node's handles look and work.</summary>
	public enum HandlesStyle
	{
		SquareHandles, MoveOnly
	}

	/// <summary>When the handles of a node can be used.</summary>
	public enum ModificationStart
	{
		SelectedOnly, AutoHandles
	}

	public abstract partial class DiagramNode
	{
		public AdjustmentHandles EnabledHandles { get; set; } = (AdjustmentHandles)~0;
		public HandlesStyle HandlesStyle { get; set; } = HandlesStyle.SquareHandles;
	}

	public partial class Diagram
	{
		public bool ShowDisabledHandles { get; set; } = true;
	}
}

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		public ModificationStart ModificationStart { get; set; } = ModificationStart.SelectedOnly;
	}
}
