// Stand-in for the diagram library's WinForms view: dropping a node dragged from a NodeListView adds
// a copy of it centred at the drop point, raising NodeCreating and NodeCreated. The view listens to
// its own drag events, so this sits beside any OnDragDrop override.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public partial class DiagramView
	{
		/// <summary>Called once from the constructor.</summary>
		private void AttachNodeDrop()
		{
			DragEnter += OnNodeDragOver;
			DragOver += OnNodeDragOver;
			DragDrop += OnNodeDragDrop;
		}

		private void OnNodeDragOver(object sender, DragEventArgs e)
		{
			if (e.Data != null && e.Data.GetDataPresent(NodeListView.NodeFormat) && Behavior != Behavior.DoNothing)
				e.Effect = DragDropEffects.Copy;
		}

		private void OnNodeDragDrop(object sender, DragEventArgs e)
		{
			var template = e.Data?.GetData(NodeListView.NodeFormat) as DiagramNode;
			if (template == null || Behavior == Behavior.DoNothing)
				return;
			DropNode(template, ClientToDoc(PointToClient(new Point(e.X, e.Y))));
		}

		/// <summary>Adds a copy of the template centred at the point; null when NodeCreating refuses it.</summary>
		internal DiagramNode DropNode(DiagramNode template, PointF point)
		{
			DiagramNode node = CopyNode(template);
			SizeF size = template.Bounds.Size;
			if (size.Width <= 0 || size.Height <= 0)
			{
				// A template without a size drops as a 20 mm square.
				float side = 20 / 25.4f / diagram.MeasureUnit.Inches;
				size = new SizeF(side, side);
			}
			else if (template.Parent != null)
			{
				// A size in the template's diagram unit turns into this diagram's unit.
				float k = template.Parent.MeasureUnit.Inches / diagram.MeasureUnit.Inches;
				size = new SizeF(size.Width * k, size.Height * k);
			}
			node.Bounds = new RectangleF(point.X - size.Width / 2, point.Y - size.Height / 2, size.Width, size.Height);
			if (!AddCreatedNode(node))
				return null;
			Focus();
			return node;
		}

		/// <summary>A copy through the node class's copy constructor, else a new node of its class with
		/// its public settable properties copied.</summary>
		private DiagramNode CopyNode(DiagramNode template)
		{
			Type type = template.GetType();
			ConstructorInfo copy = type.GetConstructor(new[] { type });
			if (copy != null)
				return (DiagramNode)copy.Invoke(new object[] { template });
			ConstructorInfo withDiagram = type.GetConstructor(new[] { typeof(Diagram) });
			var node = (DiagramNode)(withDiagram != null ? withDiagram.Invoke(new object[] { diagram }) : Activator.CreateInstance(type));
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.CanRead && property.CanWrite && property.GetSetMethod() != null &&
					property.GetIndexParameters().Length == 0 && property.Name != "Selected")
					property.SetValue(node, property.GetValue(template));
			}
			return node;
		}
	}
}
