namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	/// <summary>
	/// Tags of the blocks' anchor points; OnDrawAnchorPoint switches on them as ints. Yes and No
	/// are also the indices of a choice's true and false anchors.
	/// </summary>
	public static class AnchorTags
	{
		public const int TopArrow = 0;
		public const int Yes = 1;
		public const int No = 2;
		public const int BottomArrow = 3;
	}
}
