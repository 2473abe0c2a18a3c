// Stand-in for the diagram library's table node, holding only the copy constructor that part 013 names.
// A stopgap until the table node of the parts 016/020 helper (TableNode.cs, which has its own copy
// constructor) is merged; then this file goes.
namespace MindFusion.Diagramming
{
	public partial class TableNode : DiagramNode
	{
		public TableNode(TableNode prototype)
		{
			CopyNodeProperties(prototype);
		}
	}
}
