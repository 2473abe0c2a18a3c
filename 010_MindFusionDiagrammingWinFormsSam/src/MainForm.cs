/*
 * Fills the diagram with random chains of nodes when the button is clicked, then arranges them
 * with a layered layout and zooms the view to fit. The constructor must call InitializeComponent
 * before setting styles, because diagram1 is only created there. RandomGraph places every node at
 * the origin, so Arrange has to run after it to give them positions.
 */
using System;
using System.Windows.Forms;

using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using MindFusion.Drawing;
using Color = System.Drawing.Color;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LayeredLayout
{
	public class MainForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private DiagramView diagramView1;
        private MindFusion.Diagramming.Diagram diagram1;
        private Button button1;
        private System.Random random = new System.Random();

		public MainForm()		
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The blend keeps four positions and four colors of equal length, running from 0 to 1,
            // so the nodes are lightest at 37% and darkest at the far edge.
            LinearGradientBrush brush = new LinearGradientBrush(Color.Black, Color.White);
            brush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend();
            brush.InterpolationColors.Positions =
                new float[] { 0f, 0.37f, 0.86f, 1f };
            brush.InterpolationColors.Colors = new Color[]{
                Color.FromArgb(255, 111,127,159),
                Color.FromArgb(255, 207,222,255),
                Color.FromArgb(255, 111,127,159),
                Color.FromArgb(255, 47, 63,111)};
            diagram1.ShapeNodeStyle.Brush = brush;
            diagram1.ShapeNodeStyle.Stroke = new SolidBrush(Color.FromArgb(97, 106, 127));
            diagram1.DiagramLinkStyle.Stroke = new SolidBrush(Color.FromArgb(97, 106, 127));
		}


		private void button1_Click(object sender, System.EventArgs e)
		{
            RandomGraph();
            Arrange();
		}

        private void Arrange()
        {
            MindFusion.Diagramming.Layout.LayeredLayout layout = new MindFusion.Diagramming.Layout.LayeredLayout();
            layout.Anchoring = Anchoring.Reassign;
            layout.EnforceLinkFlow = true;
            layout.StraightenLongLinks = true;
            layout.NodeDistance = 10;
            layout.LayerDistance = 15;
            layout.Arrange(diagram1);

            // A margin of 5 around the arranged items lets ZoomToFit frame the whole graph.
            diagram1.ResizeToFitItems(5);
            diagramView1.ZoomToFit();
        }

        private void RandomGraph()
        {
            diagram1.ClearAll();
            // Builds 30 chains. Each chain has 2 to 16 nodes, because Next(15) returns 0 to 14.
            for (int i = 0; i < 30; ++i)
            {
                // This is the index of the chain's first node. Nodes below it belong to earlier
                // chains.
                int start = diagram1.Nodes.Count;
                int count = 2 + random.Next(15);
                for (int j = 0; j < count; ++j)
                {
                    ShapeNode node = diagram1.Factory.CreateShapeNode(0, 0, 40, 40);
                    node.AnchorPattern = AnchorPattern.TopInBottomOut;
                    // The new node is already last in Nodes, so Count - 2 is the node before it in
                    // this chain.
                    if (j > 0)
                        diagram1.Factory.CreateDiagramLink(
                            diagram1.Nodes[diagram1.Nodes.Count - 2], node);
                }

                // From the second chain on, start is above zero, so Next(start) is valid. One to
                // three links join a random earlier node to a random node of this chain.
                if (i > 0)
                    for (int j = 0; j < random.Next(3) + 1; ++j)
                        diagram1.Factory.CreateDiagramLink(
                            diagram1.Nodes[random.Next(start)],
                            diagram1.Nodes[start + random.Next(count)]);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The field stays null when the designer added no components.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            diagramView1 = new DiagramView();
            diagram1 = new MindFusion.Diagramming.Diagram();
            button1 = new Button();
            SuspendLayout();
            // 
            // diagramView1
            // 
            diagramView1.Diagram = diagram1;
            diagramView1.Dock = DockStyle.Fill;
            diagramView1.Location = new System.Drawing.Point(0, 0);
            diagramView1.Name = "diagramView1";
            diagramView1.Size = new System.Drawing.Size(784, 562);
            diagramView1.TabIndex = 0;
            diagramView1.Text = "diagramView1";
            // 
            // diagram1
            // 
            diagram1.BackBrush = new MindFusion.Drawing.SolidBrush("#FFFFFFFF");
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button1.Location = new System.Drawing.Point(12, 494);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(104, 41);
            button1.TabIndex = 1;
            button1.Text = "Random Graph";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(784, 562);
            Controls.Add(button1);
            Controls.Add(diagramView1);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "MainForm";
            Text = "MindFusion.Diagramming Sample: LayeredLayout";
            ResumeLayout(false);

        }
        #endregion
	}
}
