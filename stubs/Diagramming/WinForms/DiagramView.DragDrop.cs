// Stand-in for the diagram library's WinForms view: dropping a shape dragged from a ShapeListBox
// (or any Shape put on the clipboard of a drag) creates a node of that shape at the drop point.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter(e);
			if (e.Data != null && (e.Data.GetDataPresent(typeof(Shape)) || e.Data.GetDataPresent(typeof(DiagramNode))))
				e.Effect = DragDropEffects.Copy;
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			if (e.Data != null && (e.Data.GetDataPresent(typeof(Shape)) || e.Data.GetDataPresent(typeof(DiagramNode))))
				e.Effect = DragDropEffects.Copy;
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			var shape = e.Data?.GetData(typeof(Shape)) as Shape;
			var template = e.Data?.GetData(typeof(DiagramNode)) as DiagramNode;
			if ((shape == null && template == null) || Behavior == Behavior.DoNothing)
				return;
			PointF p = ClientToDoc(PointToClient(new Point(e.X, e.Y)));
			if (template != null)
			{
				DropNode(template, p);
				return;
			}
			DropShape(shape, p);
		}

		/// <summary>Creates a node of the shape centred at the point, as a drop does, raising NodeCreating and NodeCreated.</summary>
		internal ShapeNode DropShape(Shape shape, PointF point)
		{
			// New nodes are 20 mm squares, in the diagram's unit.
			float size = 20 / 25.4f / diagram.MeasureUnit.Inches;
			var node = new ShapeNode(diagram) { Shape = shape };
			node.Bounds = new RectangleF(point.X - size / 2, point.Y - size / 2, size, size);
			Focus();
			return AddCreatedNode(node) ? node : null;
		}
	}
}
