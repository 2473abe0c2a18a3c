/*
 * Builds MainForm's parts: an image list loaded from resources (button1_Click uses indexes 0, 1, 3
 * and 4), a diagram with routed cascading links, and a view bound to that diagram that stretches
 * with the form beside the Create button.
 */
namespace MindFusion.Diagramming.WinForms.Samples.CS.Entities
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    using MindFusion.Diagramming;
    using MindFusion.Diagramming.WinForms;

    partial class MainForm
    {

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.diagram = new MindFusion.Diagramming.Diagram();
            this.button1 = new System.Windows.Forms.Button();
            this.images = new System.Windows.Forms.ImageList(this.components);
            this.diagramView = new DiagramView();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(708, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(64, 32);
            this.button1.TabIndex = 1;
            this.button1.Text = "Create";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // images
            // 
            this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
            this.images.TransparentColor = System.Drawing.Color.LightBlue;
            this.images.Images.SetKeyName(0, "");
            this.images.Images.SetKeyName(1, "");
            this.images.Images.SetKeyName(2, "");
            this.images.Images.SetKeyName(3, "");
            this.images.Images.SetKeyName(4, "");
            // 
            // diagram
            // 
            this.diagram.CrossingRadius = 4;
            this.diagram.LinkSegments = 2;
            this.diagram.LinkShape = MindFusion.Diagramming.LinkShape.Cascading;
            this.diagram.RouteLinks = true;
            // 
            // diagramView
            // 
            this.diagramView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.diagramView.Diagram = this.diagram;
            this.diagramView.Location = new System.Drawing.Point(12, 12);
            this.diagramView.Name = "diagramView";
            this.diagramView.Size = new System.Drawing.Size(690, 538);
            this.diagramView.TabIndex = 0;
            this.diagramView.Text = "diagramView1";
            //
            // MainForm
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.diagramView);
            this.Controls.Add(this.button1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: Entities";
            this.Load += new EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
