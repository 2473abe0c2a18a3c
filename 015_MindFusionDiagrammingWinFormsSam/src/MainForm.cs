/*
 * Shows a diagram where dragging a new link from a node onto an existing link turns them into a
 * three-way connection. On load the form styles the diagram and adds two linked ellipses plus a
 * third node with instructions. While the left button is held, mouse moves set the view's link
 * cursor by whether a link lies under the pointer. When a new link ends without a real node, the
 * LinkCreated handler puts a small hub at its end point. The hub is linked to both ends of the
 * link found there and to the new link's origin, and then both the old link and the drawn link are
 * removed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Ternary
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private MindFusion.Diagramming.Diagram diagram;
		private System.Windows.Forms.Label label1;
		private DiagramView diagramView;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// AllowUnconnectedLinks is what lets a drawn link end off any node, which the LinkCreated
		/// handler depends on.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( MainForm ) );
			this.label1 = new System.Windows.Forms.Label();
			this.diagram = new MindFusion.Diagramming.Diagram();
			this.diagramView = new MindFusion.Diagramming.WinForms.DiagramView();
			this.SuspendLayout();
			this.label1.BackColor = System.Drawing.Color.White;
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label1.Location = new System.Drawing.Point( 0, 474 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 784, 88 );
			this.label1.TabIndex = 1;
			this.label1.Text = resources.GetString( "label1.Text" );
			// 
			// diagram
			// 
			this.diagram.AllowSelfLoops = false;
			this.diagram.AllowUnconnectedLinks = true;
			this.diagram.AutoSnapDistance = 3f;
			this.diagram.AutoSnapLinks = true;
			this.diagram.BackBrush = new MindFusion.Drawing.SolidBrush( "#FFDCDCFF" );		
			this.diagram.DiagramStyle.FontSize = 2.9f;
			this.diagram.DiagramStyle.FontUnit = System.Drawing.GraphicsUnit.World;
			this.diagram.DynamicLinks = true;		
			this.diagram.SelectAfterCreate = false;
			this.diagram.ShapeHandlesStyle = MindFusion.Diagramming.HandlesStyle.MoveOnly;
			this.diagram.ShapeNodeStyle.Brush = new MindFusion.Drawing.SolidBrush( "#FFFFFFFF" );
			this.diagram.LinkCreated += new System.EventHandler<MindFusion.Diagramming.LinkEventArgs>(this.diagram_LinkCreated);
			// 
			// diagramView
			//
			this.diagramView.Diagram = diagram;
			this.diagramView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diagramView.Location = new System.Drawing.Point( 0, 0 );
			this.diagramView.ModificationStart = MindFusion.Diagramming.ModificationStart.AutoHandles;
			this.diagramView.Name = "diagramView";
			this.diagramView.Size = new System.Drawing.Size( 784, 474 );
			this.diagramView.TabIndex = 0;
			this.diagramView.Text = "diagramView1";
			this.diagramView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.diagramView_MouseMove);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 784, 562 );
			this.Controls.Add( this.diagramView );
			this.Controls.Add( this.label1 );
			this.Icon = ((System.Drawing.Icon)(resources.GetObject( "$this.Icon" )));
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MindFusion.Diagramming Sample: Ternary Connections";
			this.Load += new System.EventHandler( this.MainForm_Load );
			this.ResumeLayout( false );
		}
		#endregion

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void MainForm_Load( object sender, System.EventArgs e )
		{		
			diagram.DefaultShape = MindFusion.Diagramming.Shapes.Ellipse;
			diagram.ShapeNodeStyle.Brush = new MindFusion.Drawing.LinearGradientBrush(
				Color.FromArgb(224, 233, 233), Color.FromArgb(90, 121, 165));
			diagram.DiagramLinkStyle.Stroke = new MindFusion.Drawing.SolidBrush(
				Color.FromArgb(45, 57, 86));
			diagram.BackBrush = new MindFusion.Drawing.SolidBrush(
				Color.FromArgb(224, 233, 233));

			MindFusion.Diagramming.ShapeNode node1 = diagram.Factory.CreateShapeNode(10, 10, 35, 15);
			MindFusion.Diagramming.ShapeNode node2 = diagram.Factory.CreateShapeNode(100, 10, 35, 15);
			diagram.Factory.CreateDiagramLink(node1, node2);

			MindFusion.Diagramming.ShapeNode other = diagram.Factory.CreateShapeNode(50, 70, 35, 15);
			other.PolygonalTextLayout = true;
			other.Text = "Draw a new link from here to the link above.";
		}

		private void diagramView_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				PointF p = diagramView.ClientToDoc(new Point(e.X, e.Y));
				// Uses the same lookup as diagram_LinkCreated, so the Hand cursor marks exactly
				// the points where releasing would make a hub.
				if (diagram.GetLinkAt(p, 1, true) == null)
					diagramView.AllowLinkCursor = Cursors.No;
				else
					diagramView.AllowLinkCursor = Cursors.Hand;
			}
		}

		private void diagram_LinkCreated(object sender, MindFusion.Diagramming.LinkEventArgs e)
		{
			MindFusion.Diagramming.DiagramLink draft = e.Link;
			// Only links whose destination is a DummyNode, meaning they ended off any node, are
			// handled; links drawn between two nodes are left as drawn.
			if (draft.Destination is MindFusion.Diagramming.DummyNode)
			{
				// The last control point is where the drag was released.
				PointF p = draft.ControlPoints[draft.ControlPoints.Count - 1];
				draft.Locked = true;
				MindFusion.Diagramming.DiagramLink overlaid = diagram.GetLinkAt(p, 1, true);
				if (overlaid != null)
				{
					MindFusion.Diagramming.DiagramNode overlaidOrigin = overlaid.Origin;
					MindFusion.Diagramming.DiagramNode overlaidDestination = overlaid.Destination;
					MindFusion.Diagramming.DiagramNode draftOrigin = draft.Origin;
					// The 5x5 hub is centered on p: for p = (60, 10) its box runs from (57.5, 7.5)
					// to (62.5, 12.5).
					MindFusion.Diagramming.ShapeNode hub = diagram.Factory.CreateShapeNode(p.X - 2.5f, p.Y - 2.5f, 5, 5);
					hub.Shape = MindFusion.Diagramming.Shapes.Decision;
					hub.Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(156, 170, 198));

					diagram.Factory.CreateDiagramLink(hub, overlaidOrigin);
					diagram.Factory.CreateDiagramLink(hub, overlaidDestination);
					diagram.Factory.CreateDiagramLink(hub, draftOrigin);

					diagram.Links.Remove(overlaid);
					diagram.Selection.Clear();
					hub.Selected = true;
					hub.HandlesStyle = MindFusion.Diagramming.HandlesStyle.HatchHandles2;
				}
				// The drawn link is always deleted, so one released over empty space leaves
				// nothing behind.
				diagram.Links.Remove(draft);
			}
		}
	}
}
