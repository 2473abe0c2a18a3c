/*
 * Loads a graph from SampleGraph.xml when the form opens and shows it in a docked diagram view.
 * Nodes are created first and keyed by their XML id, links then look up both ends in that map, and
 * a layered layout arranges the finished graph.
 */
namespace MindFusion.Diagramming.WinForms.Samples.CS.Tutorial1
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;

    using MindFusion.Drawing;

    using Pen = MindFusion.Drawing.Pen;
    using SolidBrush = MindFusion.Drawing.SolidBrush;

    public class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();

            // Runs after InitializeComponent, which creates the diagram that this styles.
            this.diagram.BackBrush = new SolidBrush(Color.White);
            this.diagram.LinkHeadShapeSize = 3;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Keys are the nodes' id attributes; a repeated id overwrites the earlier entry, and a
            // link naming an absent id throws KeyNotFoundException.
            var nodeMap = new Dictionary<string, MindFusion.Diagramming.DiagramNode>();
            // Every node starts with the same 18 by 6 box at the origin; the layout later moves
            // them.
            var bounds = new RectangleF(0, 0, 18, 6);

            var xml = new XmlDocument();
            // A relative path, resolved against the current working directory.
            xml.Load("SampleGraph.xml");

            // Create the diagram nodes
            foreach (XmlElement n in xml.SelectNodes("/Graph/Nodes/Node"))
            {
                MindFusion.Diagramming.ShapeNode node = this.diagram.Factory.CreateShapeNode(bounds);

                node.Brush = new LinearGradientBrush(
                    Color.FromArgb(224, 233, 233),
                    Color.FromArgb(90, 121, 165));

                node.Pen = new Pen(Color.FromArgb(0, 52, 102));

                nodeMap[n.GetAttribute("id")] = node;

                node.Text = n.GetAttribute("name");
            }

            // Create the diagram links
            foreach (XmlElement l in xml.SelectNodes("/Graph/Links/Link"))
            {
                // Needs the node loop to have finished, so both ends are already in the map.
                MindFusion.Diagramming.DiagramLink link = this.diagram.Factory.CreateDiagramLink(
                    nodeMap[l.GetAttribute("origin")],
                    nodeMap[l.GetAttribute("target")]);

                link.Pen = new Pen(Color.FromArgb(0, 52, 102));
                link.HeadPen = new Pen(Color.FromArgb(0, 52, 102));
            }

            // Arrange nodes in layers
            var layout = new MindFusion.Diagramming.Layout.LayeredLayout();
            layout.LayerDistance = 12;
            // Called last so the layout sees every node and link.
            layout.Arrange(this.diagram);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.diagramView1 = new MindFusion.Diagramming.WinForms.DiagramView();
            this.diagram = new MindFusion.Diagramming.Diagram();
            this.SuspendLayout();

            // diagramView1
            this.diagramView1.Diagram = this.diagram;
            this.diagramView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diagramView1.Location = new Point(0, 0);
            this.diagramView1.Name = "diagramView1";
            this.diagramView1.Size = new Size(504, 376);
            this.diagramView1.TabIndex = 0;
            this.diagramView1.Text = "diagramView1";

            // diagram
            this.diagram.ActiveLayer = -1;
            this.diagram.Style = null;

            // Form1
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(504, 376);
            this.Controls.Add(this.diagramView1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private MindFusion.Diagramming.WinForms.DiagramView diagramView1;
        private MindFusion.Diagramming.Diagram diagram;
    }
}
