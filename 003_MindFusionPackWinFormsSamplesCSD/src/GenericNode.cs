using MindFusion.Diagramming;
using System.Drawing;
using MindFusion.Diagramming.Components;

namespace MindFusion.Pack.WinForms.Samples.CS.DiagramComponents
{
	/// <summary>
	/// Generic node that can be easily extended to
	/// use some advanced component drawing techniques.
	/// </summary>
	public class GenericNode : CompositeNode
	{
		private BorderComponent root;

		public GenericNode(Diagram diagram)
			: base(diagram)
		{
			// Define the default component controlling its visual appearance

			string drawStyle = @"
				<Border Pen='DarkSlateGray' Background='LightSteelBlue' Padding='6'>
				</Border>";

			// The border is the node's only component. AddChild replaces its single Content, so a
			// node shows one child at a time.
			root = XmlLoader.Load(drawStyle) as BorderComponent;
			// Thin outline around the node.
			root.Pen.Width = 0.5f;

			Components.Add(root);
		}

		/// <summary>
		/// Adds new child inside the border
		/// </summary>
		/// <param name="child">The child to add</param>
		public void AddChild(ComponentBase child)
		{
			this.root.Content = child;
		}
	}
}
