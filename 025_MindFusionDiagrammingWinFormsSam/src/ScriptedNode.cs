using System.Drawing;
using System.Drawing.Drawing2D;

using MindFusion.Diagramming;
using MindFusion.Diagramming.Components;
using MindFusion.Graphs;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	/// <summary>
	/// Base class for various types of node.
	/// 
	/// Implements common graphics and behavior.
	/// </summary>
	public class ScriptedNode : CompositeNode
	{
		/// <summary>
		/// The selection and highlight borders fill the whole node. The one-unit padding around
		/// Frame leaves a ring where their inset one-unit pens stay visible.
		/// </summary>
		private static readonly string Template = @"
			<SimplePanel>
				<Border Name=""Selection"" Pen=""LightSteelBlue"" Visible=""False"" />
				<Border Name=""Highlight"" Pen=""Red"" Visible=""False"" />
				<Border Padding=""1"">
					<Border Name=""Frame"" Background=""#F0F0F0"" Pen=""Black"" />
				</Border>
			</SimplePanel>";

		private ComponentBase root;
		private BorderComponent frame;
		private BorderComponent selection;
		private BorderComponent highlight;

		/// <summary>
		/// Initializes this instance with the specified parameters.
		/// </summary>
		/// <param name="diagram">Diagram that will own this node.</param>
		public ScriptedNode(Diagram diagram)
			: base(diagram)
		{
			// Build order matters. The frame must exist before LoadContent's result is placed in
			// it, and OnLoaded runs last so derived classes can find their content components.
			// Both are virtual calls from a constructor, so overrides run before the derived
			// constructor body.
			root = XmlLoader.Load(Template, this);
			Components.Add(root);

			frame = FindComponent("Frame") as BorderComponent;

			selection = FindComponent("Selection") as BorderComponent;
			selection.Pen.Width = 1;
			selection.Pen.Alignment = PenAlignment.Inset;
			
			highlight = FindComponent("Highlight") as BorderComponent;
			highlight.Pen.Width = 1;
			highlight.Pen.Alignment = PenAlignment.Inset;

			ComponentBase content = LoadContent();
			if (content != null)
				frame.Content = content;

			HandlesStyle = HandlesStyle.SquareHandles;

			OnLoaded();
		}

		/// <summary>
		/// Components are rebuilt by the constructor instead of being saved. Derived classes
		/// persist only their own properties.
		/// </summary>
		protected override bool SerializeComponents()
		{
			return false;
		}

		/// <summary>
		/// Creates the content.
		/// </summary>
		/// <returns>A new component.</returns>
		protected virtual ComponentBase LoadContent()
		{
			return null;
		}

		/// <summary>
		/// Performed after the node has been loaded.
		/// </summary>
		protected virtual void OnLoaded()
		{
		}

		/// <summary>
		/// Invoked to resize and re-layout the node.
		/// </summary>
		protected void EnsureSize()
		{
			// Parent is dereferenced without a check, so the node must belong to a diagram.
			// Measuring against infinite space yields the content's natural size.
			IGraphics g = Parent.CreateMeasureGraphics();
			SizeF size = root.GetDesiredSize(new SizeF(float.PositiveInfinity, float.PositiveInfinity), g);

			RectangleF r = Bounds;
			// Each dimension only grows: a 40x20 node with a desired size of 30x25 becomes 40x25.
			if (r.Width < size.Width)
				r.Width = size.Width;
			if (r.Height < size.Height)
				r.Height = size.Height;
			Bounds = r;

			root.InvalidateLayout();

			g.Dispose();
		}

		/// <summary>
		/// Performed when the node is selected.
		/// </summary>
		public void OnSelected()
		{
			selection.Visible = true;
		}

		/// <summary>
		/// Performed when the node is deselected.
		/// </summary>
		public void OnDeselected()
		{
			selection.Visible = false;
		}

		/// <summary>
		/// Shows the red highlight frame.
		/// </summary>
		public void ShowHighlight()
		{
			highlight.Visible = true;

			// A node not yet added to a diagram has no parent to repaint.
			if (Parent != null)
				Parent.Invalidate(Bounds);
		}

		/// <summary>
		/// Hides the red highlight frame.
		/// </summary>
		public void HideHighlight()
		{
			highlight.Visible = false;

			if (Parent != null)
				Parent.Invalidate(Bounds);
		}

		/// <summary>
		/// Gets or sets the background for this node.
		/// </summary>
		public MindFusion.Drawing.Brush Background
		{
			get { return frame.Background; }
			set { frame.Background = value; }
		}
	}
}
