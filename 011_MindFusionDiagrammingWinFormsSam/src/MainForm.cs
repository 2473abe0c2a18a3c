/*
 * Sets up a diagram editor built around ReflectiveNode. The constructor registers that type under
 * an id, loads a saved diagram from resources, installs a drawing behavior that creates
 * ReflectiveNodes, and hooks two events. Any created plain ShapeNode is swapped for a
 * ReflectiveNode with the same shape and bounds, and double-clicking a ReflectiveNode lets the
 * user pick an image for it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using MindFusion.Drawing;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Behaviors;
using MindFusion.Diagramming.WinForms.Samples.CS.Reflections.Properties;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Reflections
{
	public partial class MainForm : Form
	{
		public MainForm()
		{
			InitializeComponent();

			// Registration comes before LoadFromString so that the loaded data can use this id.
			Diagram.RegisterClass(
				typeof(ReflectiveNode),
				"custom:reflectiveNode",
				1);
			
			this.diagram.LoadFromString(Resources.Reflections);

			diagramView.CustomBehavior = new LinkNodesBehavior<ReflectiveNode>(
				diagramView,
				(Diagram diagram) => { return new ReflectiveNode(); });

			this.diagram.ShapeNodeStyle.Brush = new MindFusion.Drawing.SolidBrush(
				Color.FromArgb(102, 154, 204));
			this.diagram.NodeCreated += diagram_NodeCreated;
			this.diagram.NodeDoubleClicked += diagram_NodeDoubleClicked;
		}

		private void diagram_NodeDoubleClicked(object sender, NodeEventArgs e)
		{
			ReflectiveNode node = e.Node as ReflectiveNode;
			if (node == null)
				return;

			OpenFileDialog openFileDlg = new OpenFileDialog();
			openFileDlg.Filter = "Image files|*.png;*.bmp;*.gif;*.jpg;*.jpeg|All files|*.*";

			if (openFileDlg.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					// Image.FromFile throws on unreadable or non-image files, so the catch reports
					// the error and leaves the node unchanged.
					node.Image = Image.FromFile(openFileDlg.FileName);
					node.Transparent = true;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		private void diagram_NodeCreated(object sender, NodeEventArgs e)
		{
			ReflectiveNode node = e.Node as ReflectiveNode;
			if (node == null)
			{
				// Replace plain ShapeNodes with ReflectiveNodes
				ShapeNode shapeNode = e.Node as ShapeNode;
				if (shapeNode != null)
				{
					// The replacement copies only the shape and bounds.
					node = new ReflectiveNode(diagram);
					node.Shape = shapeNode.Shape;
					node.Bounds = shapeNode.Bounds;

					diagram.Nodes.Add(node);
					diagram.Nodes.Remove(shapeNode);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
