using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Drawing;
using LinearGradientBrush = MindFusion.Drawing.LinearGradientBrush;

namespace MindFusion.Diagramming.WinForms.Samples.CS.SequenceDiagram
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The index in this list sets each object's horizontal slot, so list order is the
		/// left-to-right order of the lifelines.
		/// </summary>
		List<DiagramNode> NodeColection = new List<DiagramNode>();
		List<DiagramNode> TextColection = new List<DiagramNode>();
		private System.ComponentModel.IContainer components;

		private ShapeListBox shapeListBox1;
		private DiagramView diagramView1;
		private Diagram diagram1;

		public MainForm()
		{
			InitializeComponent();

			// Set diagram to behave as UML SequenceDiagram
			diagram1.AllowSelfLoops = false;
			// With self loops and repeated links off, a message can never link to itself, and two
			// messages can be joined at most once.
			diagram1.AllowLinksRepeat = false;

			// Create a new node effect 
			GlassEffect ge = new GlassEffect();
			ge.Type = GlassEffectType.Type2;

			// Add it to the NodeEffect colection
			diagram1.NodeEffects.Add(ge);

			// Create Sequence Object shape that will be displayed in rubberband toolbox
			Shape seqObject = new Shape(
				new ElementTemplate[]
					{
						new LineTemplate(0f, 100f, 80f, 100f),
							new LineTemplate(80f, 100f, 80f, 90f),
							new LineTemplate(80f, 90f, 90f, 90f),
							new LineTemplate(90f, 90f, 90f, 80f),
							new LineTemplate(90f, 80f, 100f, 80f),
							new LineTemplate(100f, 80f, 100f, 0f),
							new LineTemplate(100f, 0f, 20f, 0f),
							new LineTemplate(20f, 0f, 20f, 10f),
							new LineTemplate(20f, 10f, 10f, 10f),
							new LineTemplate(10f, 10f, 10f, 20f),
							new LineTemplate(10f, 20f, 0f, 20f),
							new LineTemplate(0f, 20f, 0f, 100f)
					},
				new ElementTemplate[]
					{
						new LineTemplate(10f, 20f, 80f, 20f),
							new LineTemplate(80f, 20f, 80f, 90f),
							new LineTemplate(20f, 10f, 90f, 10f),
							new LineTemplate(90f, 10f, 90f, 80f)
					},
				new ElementTemplate[]
					{
						new LineTemplate(0f, 100f, 80f, 100f),
							new LineTemplate(80f, 100f, 80f, 20f),
							new LineTemplate(80f, 20f, 0f, 20f),
							new LineTemplate(0f, 20f, 0f, 100f)
					},
				FillMode.Winding, "SequenceObject");

			// Create Sequence Message shape that will be displayed in rubberband toolbox
			Shape seqMessage = new Shape(
				new ElementTemplate[]
					{
						new LineTemplate(0f, 0f, 100f, 0f),
							new LineTemplate(100f, 0f, 100f, 100f),
							new LineTemplate(100f, 100f, 0f, 100f),
							new LineTemplate(0f, 100f, 0f, 0f)
					},
				new ElementTemplate[]
					{
						new LineTemplate(15f, 0f, 15f, 100f),
							new LineTemplate(85f, 0f, 85f, 100f)
					},
				new ElementTemplate[]
					{
						new LineTemplate(15f, 0f, 85f, 0f),
							new LineTemplate(85f, 0f, 85f, 100f),
							new LineTemplate(85f, 100f, 15f, 100f),
							new LineTemplate(15f, 100f, 15f, 0f)
					},
				FillMode.Winding, "SequenceMessage");

			// Give them friendly names
			seqObject.DisplayName = "Object";
			seqMessage.DisplayName = "Message";

			// Initialize shape collection while
			// adding them to the rubberband toolbox
			shapeListBox1.Shapes = new Shape[] { seqObject, seqMessage };

			// Create 2 sequence object, their handle style and tyep
			for (int i = 0; i < 2; i++)
			{
				ShapeNode sn = new ShapeNode(diagram1);

				sn.HandlesStyle = HandlesStyle.RoundedRectangle;
				sn.Text = "Enter Text";

				// Objects refuse links, so every link joins two messages.
				sn.AllowOutgoingLinks = false;
				sn.AllowIncomingLinks = false;

				sn.Shape = seqObject;
				// Disable resize
				sn.EnabledHandles = AdjustmentHandles.None;

				// Set visual style
				sn.Brush = new LinearGradientBrush(
					Color.White,
					Color.FromArgb(102, 154, 204),
					90.0f);

				// Add them to the list and to the diagram
				NodeColection.Add(sn);
				diagram1.Items.Add(sn);
			}

			// Place them in the proper positions
			for (int i = 0; i < NodeColection.Count; i++)
			{
				// Slot i gets X = 44 * i + 10, so the objects sit at 10, 54, 98 and so on, with a
				// 20-unit gap between the 24-wide boxes. Keep this formula the same as the one in
				// diagram1_NodeCreated.
				NodeColection[i].Bounds =
					new RectangleF(44 * i + 10, 10, 24, 24);
			}
		}

		/// <summary>
		/// Runs for every toolbox drop. The shape Ids tested here must match the Ids given to the
		/// templates in the constructor. A dropped shape with any other Id only gets handles and
		/// text editing.
		/// </summary>
		private void diagram1_NodeCreated(object sender, NodeEventArgs e)
		{
			// ShapeNode is created when you drag a template item from the side ToolBox
			ShapeNode node = e.Node as ShapeNode;
			// Give it a visual selection
			node.HandlesStyle = HandlesStyle.RoundedRectangle;

			// Check the shape type
			if (node.Shape.Id == "SequenceObject")
			{
				// Preserve some of the functionality
				node.AllowOutgoingLinks = false;
				node.AllowIncomingLinks = false;
				node.EnabledHandles = AdjustmentHandles.None;
				// Set visual style
				node.Brush = new LinearGradientBrush(
					Color.White,
					Color.FromArgb(102, 154, 204),
					90.0f);
				// Add it to the node list
				NodeColection.Add(node);
			}


			// Initialize positions of all the sequence objects
			for (int i = 0; i < NodeColection.Count; i++)
			{
				// Every drop re-applies the slot layout, so a newly added object lands at the end
				// of the row.
				NodeColection[i].Bounds =
					new RectangleF(44 * i + 10, 10, 24, 24);
			}

			// When UML SequenceMessage is dropped
			if (node.Shape.Id == "SequenceMessage")
			{
				// Set the visual style
				node.Brush = new LinearGradientBrush(Color.White, Color.Red, 90.0f);

				// Save the reference to it for repositioning
				TextColection.Add(node);

				// Find out on which sequence object it was dropped
				for (int i = 0; i < NodeColection.Count; i++)
				{
					// Accepts X strictly between objX - 20 and objX + 30. For the object at 54
					// that is 34 to 84. Neighbouring windows overlap by 6 units, and the break
					// keeps the leftmost match. The message is then placed at objX + 6 with width
					// 12, which centres it on objX + 12, where the lifeline is drawn. A message
					// outside every window keeps its dropped bounds and no handle or movement
					// limits are set.
					if ((node.Bounds.X > NodeColection[i].Bounds.X - 20) &&
						(node.Bounds.X < NodeColection[i].Bounds.X + 30))
					{
						// Controll enabled handles 
						node.EnabledHandles = AdjustmentHandles.Move | AdjustmentHandles.ResizeTopCenter | AdjustmentHandles.ResizeBottomCenter;

						// Constrain movement (only allow moves up and down)
						node.Constraints.MoveDirection = DirectionConstraint.Vertical;
						// Position message
						node.Bounds = new RectangleF(NodeColection[i].Bounds.X + 6, e.Node.Bounds.Y, 12, 24);
						break;
					}
				}
			}

			// Begin editing of text
			diagramView1.EndEdit(true);
			diagramView1.BeginEdit(node);
			diagram1.Invalidate(); 
      diagramView1.Invalidate();
		}

		// A deleted sequence object takes its lifeline and its slot with it
		private void diagram1_NodeDeleted(object sender, NodeEventArgs e)
		{
			NodeColection.Remove(e.Node);
		}

		/// <summary>
		/// Lifelines are painted on every redraw, from each object's bottom centre down to the
		/// fixed Y of 2100. They are not diagram items.
		/// </summary>
		private void diagram1_DrawBackground(object sender, DiagramEventArgs e)
		{
			// Draw long dashed line for each sequence object
			foreach (DiagramNode node in NodeColection)
			{
				System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.Black);
				p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
				p.Width = 0.5f;
				e.Graphics.DrawLine(p,
					node.Bounds.X + node.Bounds.Width / 2,
					node.Bounds.Y + node.Bounds.Height,
					node.Bounds.X + node.Bounds.Width / 2,
					2100);
				p.Dispose();
			}
		}

		/// <summary>
		/// A new link re-lays out every link in the diagram, not just the new one.
		/// </summary>
		private void diagram1_LinkCreated(object sender, LinkEventArgs e)
		{
			// Fixate connections
			ArrangeLinks();
		}

		// Make all links behave as UML sequence lines
		private void ArrangeLinks()
		{
			// Foreach link in the diagram
			foreach (DiagramLink link in diagram1.Links)
			{
				// If origin is to the left (the normal way)
				if (link.Origin.Bounds.X < link.Destination.Bounds.X)
				{
					// Find which is closer to the begining of the page
					float first;
					// first is the lower of the two top edges and second is the higher of the two
					// bottom edges. second >= first means the two vertical spans overlap.
					if (link.Origin.Bounds.Y > link.Destination.Bounds.Y)
					{
						first = link.Origin.Bounds.Y;
					}
					else
					{
						first = link.Destination.Bounds.Y;
					}
					// Find which is closer to the end of the page
					float second;
					if (link.Origin.Bounds.Y + link.Origin.Bounds.Height <
						link.Destination.Bounds.Y + link.Destination.Bounds.Height)
					{
						second = link.Origin.Bounds.Y + link.Origin.Bounds.Height;
					}
					else
					{
						second = link.Destination.Bounds.Y + link.Destination.Bounds.Height;
					}

					// If they are not one above the other
					if (second >= first)
					{
						// Cnstrain linkSegment
						link.SegmentCount = 1;
						link.AutoRoute = false;
						link.Shape = LinkShape.Polyline;

						// Place link just between
						float linkY = first +
							((second - first) / 2);



						// For example, an origin spanning 40..64 and a destination spanning 50..80
						// give first 50 and second 64. The arrow then runs at Y 57 from the
						// origin's right edge to the destination's left edge.
						link.ControlPoints[0] = new System.Drawing.PointF(
							link.Origin.Bounds.X + link.Origin.Bounds.Width,
							linkY);
						link.ControlPoints[1] = new System.Drawing.PointF(
							link.Destination.Bounds.X, linkY);
					}
					else
					{
						// If seqNode1 and seqNode2 are one above the other
						// create a small semicircle for line 

						// Constrain segment
						link.Shape = LinkShape.Cascading;

						link.ControlPoints[0] = new System.Drawing.PointF(
							link.Origin.Bounds.X + link.Origin.Bounds.Width,
							link.Origin.Bounds.Y +
							link.Origin.Bounds.Height / 2);
						// A cascading link may hold more than two points, so its end is addressed
						// as the last point.
						link.ControlPoints[link.ControlPoints.Count - 1] =
							new System.Drawing.PointF(
							link.Destination.Bounds.X,
							link.Destination.Bounds.Y +
							link.Destination.Bounds.Height / 2);

						// Position it horizontally
						diagram1.RoutingOptions.StartOrientation = Orientation.Horizontal;
						// These routing options belong to the whole diagram and stay set for every
						// later route.
						diagram1.RoutingOptions.EndOrientation = Orientation.Horizontal;

						// Route it to adjust the lines
						link.Route();
					}
				}
				// If origin is to the right of the destination
				else
				{
					// Equal X also lands here, so messages on the same lifeline use the mirrored
					// edges.
					float first;
					if (link.Origin.Bounds.Y > link.Destination.Bounds.Y)
					{
						first = link.Origin.Bounds.Y;
					}
					else
					{
						first = link.Destination.Bounds.Y;
					}

					float second;
					if (link.Origin.Bounds.Y + link.Origin.Bounds.Height <
						link.Destination.Bounds.Y + link.Destination.Bounds.Height)
					{
						second = link.Origin.Bounds.Y + link.Origin.Bounds.Height;
					}
					else
					{
						second = link.Destination.Bounds.Y + link.Destination.Bounds.Height;
					}

					if (second >= first)
					{
						link.SegmentCount = 1;
						link.AutoRoute = false;
						link.Shape = LinkShape.Polyline;

						float linkY =
							first +
							((second - first) / 2);

						// Mirror of the left-to-right case: the arrow leaves the origin's left
						// edge and ends at the destination's right edge.
						link.ControlPoints[0] =
							new System.Drawing.PointF(link.Origin.Bounds.X, linkY);
						link.ControlPoints[1] =
							new System.Drawing.PointF(
							link.Destination.Bounds.X +
							link.Destination.Bounds.Width, linkY);
					}
					else
					{
						// If seqNode1 and seqNode2 are one above the other
						// create a small semicircle for line 

						link.Shape = LinkShape.Cascading;

						link.ControlPoints[0] =
							new System.Drawing.PointF(link.Origin.Bounds.X,
							link.Origin.Bounds.Y +
							link.Origin.Bounds.Height / 2);
						link.ControlPoints[link.ControlPoints.Count - 1] =
							new System.Drawing.PointF(
							link.Destination.Bounds.X +
							link.Destination.Bounds.Width,
							link.Destination.Bounds.Y +
							link.Destination.Bounds.Height / 2);

						// Position it horizontally
						diagram1.RoutingOptions.StartOrientation = Orientation.Horizontal;
						diagram1.RoutingOptions.EndOrientation = Orientation.Horizontal;

						// Route it to adjust the lines
						link.Route();
					}
				}
				// Visualize changes (move link handles)
				link.UpdateFromPoints();
			}
		}

		/// <summary>
		/// Control points are absolute coordinates, so links are laid out again after any node
		/// change.
		/// </summary>
		private void diagram1_NodeModified(object sender, NodeEventArgs e)
		{
			ArrangeLinks();
			ArrangeLinks();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.shapeListBox1 = new ShapeListBox();
			this.diagramView1 = new DiagramView();
			this.diagram1 = new Diagram();
			this.SuspendLayout();
			// 
			// shapeListBox1
			// 
			this.shapeListBox1.AllowDrop = true;
			this.shapeListBox1.Dock = DockStyle.Right;
			this.shapeListBox1.FormattingEnabled = true;
			this.shapeListBox1.Location = new System.Drawing.Point(664, 0);
			this.shapeListBox1.Name = "shapeListBox1";
			this.shapeListBox1.ShapeFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(154)))), ((int)(((byte)(204)))));
			this.shapeListBox1.Size = new System.Drawing.Size(120, 562);
			this.shapeListBox1.TabIndex = 0;
			// 
			// diagramView1
			// 
			this.diagramView1.AllowDrop = true;
			this.diagramView1.AllowInplaceEdit = true;
			this.diagramView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
			this.diagramView1.Diagram = this.diagram1;
			this.diagramView1.Dock = DockStyle.Fill;
			this.diagramView1.LicenseKey = null;
			this.diagramView1.Location = new System.Drawing.Point(0, 0);
			this.diagramView1.Name = "diagramView1";
			this.diagramView1.ShowScrollbars = false;
			this.diagramView1.Size = new System.Drawing.Size(664, 562);
			this.diagramView1.TabIndex = 1;
			this.diagramView1.Text = "diagramView1";
			// 
			// diagram1
			// 
			this.diagram1.BackBrush = new LinearGradientBrush("90;#FFFFFFFF;#FF5A79A5;0;0;0;0;");
			this.diagram1.DrawBackground += this.diagram1_DrawBackground;
			this.diagram1.LinkCreated += this.diagram1_LinkCreated;
			this.diagram1.NodeCreated += this.diagram1_NodeCreated;
			this.diagram1.NodeDeleted += this.diagram1_NodeDeleted;
			this.diagram1.NodeModified += this.diagram1_NodeModified;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new SizeF(6.0F, 13.0F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.diagramView1);
			this.Controls.Add(this.shapeListBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "MindFusion.Diagramming Sample: Sequence Diagram";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
