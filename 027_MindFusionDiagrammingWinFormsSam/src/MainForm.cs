/*
 * Builds a grid of small nodes, turns on automatic link routing, and lets the user tune the
 * router's cost weights with five track bars. InitializeComponent creates the controls and wires
 * their Scroll and Click handlers. MainForm_Load then fills the diagram and copies the router's
 * current option values into the track bars and labels. Each Scroll handler writes its track bar
 * value back into diagram.RoutingOptions and refreshes the matching label, and the button reroutes
 * every link.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Routing
{
	public class MainForm : Form
	{
		private IContainer components;
		private Button rerouteAllArrowsBtn;
		private TrackBar nodeVicSizeTrB;
		private Label nodeVicSizeLb;
		private TrackBar nodeVicCostTrB;
		private Label nodeVicCostLb;
		private TrackBar lengthCostTrB;
		private Label lengthCostLb;
		private TrackBar crossingCostTrB;
		private Label crossingCostLb;
		private Label turnCostLb;
		private TrackBar turnCostTrB; 
		private TextBox textBox1;
        private Diagram diagram;    
        private DiagramView diagramView;

		
		public MainForm()
		{			
			InitializeComponent();
		}


		private void MainForm_Load(object sender, System.EventArgs e)
		{
            // setup the diagram
            diagram.LinkRouter = new GridRouter();

            for (int i = 0; i < 10; i++)
            {
                // Odd rows start 16 units further right, so rows are staggered; for example, i = 1
                // gives a starting lX of 16.
                int lX = 16 * (i % 2);

                for (int j = 0; j < 10; j++)
                {
                    ShapeNode node = new ShapeNode(diagram);
                    // Widths alternate between 10 and 20 by column parity, and each row sits 32
                    // units below the previous one.
                    node.Bounds = new RectangleF(10 + lX, 10 + 32 * i, 10 + 10 * (j % 2), 10);
                    diagram.Nodes.Add(node);

                    // Advances by the node width plus a fixed gap: 32 after a 10-wide node and 42
                    // after a 20-wide node, so there are always 22 units between neighbours.
                    lX += 32 + 10 * (j % 2);
                }
            }

            // set the diagram size
            diagram.ResizeToFitItems(10);

            diagramView.AutoScroll = true;

            // set routing options
            diagram.RoutingOptions.TriggerRerouting = RerouteLinks.WhenCreated | RerouteLinks.WhileCreating;
            diagram.RouteLinks = true;
            diagram.LinkShape = LinkShape.Cascading;
            diagram.ShapeNodeStyle.Brush = new LinearGradientBrush(Color.FromArgb(224, 233, 233), Color.FromArgb(102, 154, 204));

            // set the track bars and labels
            turnCostTrB.Value = diagram.RoutingOptions.TurnCost;
            turnCostLb.Text = "Turn cost: " + turnCostTrB.Value.ToString();

            crossingCostTrB.Value = diagram.RoutingOptions.CrossingCost;
            crossingCostLb.Text = "Crossing cost: " + crossingCostTrB.Value.ToString();

            lengthCostTrB.Value = diagram.RoutingOptions.LengthCost;
            lengthCostLb.Text = "Length cost: " + lengthCostTrB.Value.ToString();

            nodeVicCostTrB.Value = diagram.RoutingOptions.NodeVicinityCost;
            nodeVicCostLb.Text = "Node vicinity cost: " + nodeVicCostTrB.Value.ToString();

            nodeVicSizeTrB.Value = (byte)diagram.RoutingOptions.NodeVicinitySize;
            nodeVicSizeLb.Text = "Node vicinity size: " + nodeVicSizeTrB.Value.ToString();
		}


        private void turnCostTrB_Scroll(object sender, System.EventArgs e)
		{
			diagram.RoutingOptions.TurnCost = (byte)turnCostTrB.Value;
			turnCostLb.Text = "Turn cost: " + turnCostTrB.Value.ToString();
		}


        private void crossingCostTrB_Scroll(object sender, System.EventArgs e)
		{
			diagram.RoutingOptions.CrossingCost = (byte)crossingCostTrB.Value;
			crossingCostLb.Text = "Crossing cost: " + crossingCostTrB.Value.ToString();
		}


		private void lengthCostTrB_Scroll(object sender, System.EventArgs e)
		{
			diagram.RoutingOptions.LengthCost = (byte)lengthCostTrB.Value;
			lengthCostLb.Text = "Length cost: " + lengthCostTrB.Value.ToString();
		}


        private void nodeVicCostTrB_Scroll(object sender, EventArgs e)
        {
            diagram.RoutingOptions.NodeVicinityCost = (byte)nodeVicCostTrB.Value;
            nodeVicCostLb.Text = "Node vicinity cost: " + nodeVicCostTrB.Value.ToString();
        }


        private void nodeVicSizeTrB_Scroll(object sender, EventArgs e)
        {
            // Unlike the cost handlers, this one assigns the size without a byte cast.
            diagram.RoutingOptions.NodeVicinitySize = nodeVicSizeTrB.Value;
            nodeVicSizeLb.Text = "Node vicinity size: " + nodeVicSizeTrB.Value.ToString();
        }

        private void rerouteAllArrowsBtn_Click(object sender, EventArgs e)
        {
            // Routes every link already in the diagram again, using the current option values.
            diagram.RouteAllLinks();
        }


		///clean up any resources being used
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// BeginInit and EndInit wrap the track bar setup so their initialization waits until all
		/// of their properties are set.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.rerouteAllArrowsBtn = new System.Windows.Forms.Button();
			this.nodeVicSizeTrB = new System.Windows.Forms.TrackBar();
			this.nodeVicSizeLb = new System.Windows.Forms.Label();
			this.nodeVicCostTrB = new System.Windows.Forms.TrackBar();
			this.nodeVicCostLb = new System.Windows.Forms.Label();
			this.lengthCostTrB = new System.Windows.Forms.TrackBar();
			this.lengthCostLb = new System.Windows.Forms.Label();
			this.crossingCostTrB = new System.Windows.Forms.TrackBar();
			this.crossingCostLb = new System.Windows.Forms.Label();
			this.turnCostLb = new System.Windows.Forms.Label();
			this.turnCostTrB = new System.Windows.Forms.TrackBar();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.diagram = new MindFusion.Diagramming.Diagram();
			this.diagramView = new MindFusion.Diagramming.WinForms.DiagramView();
			((System.ComponentModel.ISupportInitialize)(this.nodeVicSizeTrB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nodeVicCostTrB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lengthCostTrB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.crossingCostTrB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.turnCostTrB)).BeginInit();
			this.SuspendLayout();
			// 
			// rerouteAllArrowsBtn
			// 
			this.rerouteAllArrowsBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.rerouteAllArrowsBtn.Location = new System.Drawing.Point(644, 439);
			this.rerouteAllArrowsBtn.Name = "rerouteAllArrowsBtn";
			this.rerouteAllArrowsBtn.Size = new System.Drawing.Size(136, 24);
			this.rerouteAllArrowsBtn.TabIndex = 25;
			this.rerouteAllArrowsBtn.Text = "Reroute all links";
			this.rerouteAllArrowsBtn.Click += new System.EventHandler(this.rerouteAllArrowsBtn_Click);
			// 
			// nodeVicSizeTrB
			// 
			this.nodeVicSizeTrB.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.nodeVicSizeTrB.Location = new System.Drawing.Point(644, 311);
			this.nodeVicSizeTrB.Maximum = 50;
			this.nodeVicSizeTrB.Name = "nodeVicSizeTrB";
			this.nodeVicSizeTrB.Size = new System.Drawing.Size(136, 45);
			this.nodeVicSizeTrB.TabIndex = 24;
			this.nodeVicSizeTrB.TickFrequency = 5;
			this.nodeVicSizeTrB.Scroll += new System.EventHandler(this.nodeVicSizeTrB_Scroll);
			// 
			// nodeVicSizeLb
			// 
			this.nodeVicSizeLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.nodeVicSizeLb.Location = new System.Drawing.Point(644, 295);
			this.nodeVicSizeLb.Name = "nodeVicSizeLb";
			this.nodeVicSizeLb.Size = new System.Drawing.Size(136, 16);
			this.nodeVicSizeLb.TabIndex = 23;
			this.nodeVicSizeLb.Text = "Node vicinity size: ";
			// 
			// nodeVicCostTrB
			// 
			this.nodeVicCostTrB.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.nodeVicCostTrB.Location = new System.Drawing.Point(644, 239);
			this.nodeVicCostTrB.Maximum = 50;
			this.nodeVicCostTrB.Name = "nodeVicCostTrB";
			this.nodeVicCostTrB.Size = new System.Drawing.Size(136, 45);
			this.nodeVicCostTrB.TabIndex = 22;
			this.nodeVicCostTrB.TickFrequency = 5;
			this.nodeVicCostTrB.Scroll += new System.EventHandler(this.nodeVicCostTrB_Scroll);
			// 
			// nodeVicCostLb
			// 
			this.nodeVicCostLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.nodeVicCostLb.Location = new System.Drawing.Point(644, 223);
			this.nodeVicCostLb.Name = "nodeVicCostLb";
			this.nodeVicCostLb.Size = new System.Drawing.Size(136, 16);
			this.nodeVicCostLb.TabIndex = 21;
			this.nodeVicCostLb.Text = "Node visinity cost: ";
			// 
			// lengthCostTrB
			// 
			this.lengthCostTrB.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.lengthCostTrB.Location = new System.Drawing.Point(644, 167);
			this.lengthCostTrB.Maximum = 50;
			this.lengthCostTrB.Name = "lengthCostTrB";
			this.lengthCostTrB.Size = new System.Drawing.Size(136, 45);
			this.lengthCostTrB.TabIndex = 20;
			this.lengthCostTrB.TickFrequency = 5;
			this.lengthCostTrB.Scroll += new System.EventHandler(this.lengthCostTrB_Scroll);
			// 
			// lengthCostLb
			// 
			this.lengthCostLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.lengthCostLb.Location = new System.Drawing.Point(644, 151);
			this.lengthCostLb.Name = "lengthCostLb";
			this.lengthCostLb.Size = new System.Drawing.Size(136, 16);
			this.lengthCostLb.TabIndex = 19;
			this.lengthCostLb.Text = "Length cost: ";
			// 
			// crossingCostTrB
			// 
			this.crossingCostTrB.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.crossingCostTrB.Location = new System.Drawing.Point(644, 95);
			this.crossingCostTrB.Maximum = 50;
			this.crossingCostTrB.Name = "crossingCostTrB";
			this.crossingCostTrB.Size = new System.Drawing.Size(136, 45);
			this.crossingCostTrB.TabIndex = 18;
			this.crossingCostTrB.TickFrequency = 5;
			this.crossingCostTrB.Scroll += new System.EventHandler(this.crossingCostTrB_Scroll);
			// 
			// crossingCostLb
			// 
			this.crossingCostLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.crossingCostLb.Location = new System.Drawing.Point(644, 79);
			this.crossingCostLb.Name = "crossingCostLb";
			this.crossingCostLb.Size = new System.Drawing.Size(136, 16);
			this.crossingCostLb.TabIndex = 17;
			this.crossingCostLb.Text = "Crossing cost: ";
			// 
			// turnCostLb
			// 
			this.turnCostLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.turnCostLb.Location = new System.Drawing.Point(644, 7);
			this.turnCostLb.Name = "turnCostLb";
			this.turnCostLb.Size = new System.Drawing.Size(136, 16);
			this.turnCostLb.TabIndex = 16;
			this.turnCostLb.Text = "Turn cost: ";
			// 
			// turnCostTrB
			// 
			this.turnCostTrB.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.turnCostTrB.Location = new System.Drawing.Point(644, 23);
			this.turnCostTrB.Maximum = 50;
			this.turnCostTrB.Name = "turnCostTrB";
			this.turnCostTrB.Size = new System.Drawing.Size(136, 45);
			this.turnCostTrB.TabIndex = 15;
			this.turnCostTrB.TickFrequency = 5;
			this.turnCostTrB.Scroll += new System.EventHandler(this.turnCostTrB_Scroll);
			// 
			// textBox1
			// 
			this.textBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBox1.Location = new System.Drawing.Point(0, 484);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(632, 80);
			this.textBox1.TabIndex = 14;
			this.textBox1.Text = resources.GetString("textBox1.Text");
            // 
            // diagram
            // 
            this.diagram.BackBrush = new MindFusion.Drawing.PathGradientBrush("#FFFFFFFF;#FFFFFFFF;0;0;0;0;");
            this.diagram.DiagramLinkStyle.Brush = new MindFusion.Drawing.SolidBrush("#FF000000");
            this.diagram.LinkHeadShape = MindFusion.Diagramming.Shape.FromId("Alternative");
            this.diagram.LinkHeadShapeSize = 2.5F;
            this.diagram.ShapeNodeStyle.Brush = new MindFusion.Drawing.LinearGradientBrush("274;#FFC3C8FF;#FFDCF0FF;0;0;0;0;");
            // 
            // diagramView
            // 
            this.diagramView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.diagramView.Diagram = this.diagram;
            this.diagramView.Location = new System.Drawing.Point(0, 0);
            this.diagramView.Name = "diagramView";
            this.diagramView.Size = new System.Drawing.Size(632, 484);
            this.diagramView.TabIndex = 13;
            this.diagramView.Text = "diagramView1";
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.diagramView);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.rerouteAllArrowsBtn);
            this.Controls.Add(this.nodeVicSizeTrB);
            this.Controls.Add(this.nodeVicSizeLb);
            this.Controls.Add(this.nodeVicCostTrB);
            this.Controls.Add(this.nodeVicCostLb);
            this.Controls.Add(this.lengthCostTrB);
            this.Controls.Add(this.lengthCostLb);
            this.Controls.Add(this.crossingCostTrB);
            this.Controls.Add(this.crossingCostLb);
            this.Controls.Add(this.turnCostLb);
            this.Controls.Add(this.turnCostTrB);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: Routing";
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nodeVicSizeTrB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nodeVicCostTrB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lengthCostTrB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.crossingCostTrB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.turnCostTrB)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
