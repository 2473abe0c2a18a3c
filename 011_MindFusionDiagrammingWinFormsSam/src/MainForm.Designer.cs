namespace MindFusion.Diagramming.WinForms.Samples.CS.Reflections
{
	partial class MainForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.diagramView = new MindFusion.Diagramming.WinForms.DiagramView();
			this.diagram = new MindFusion.Diagramming.Diagram();
			this.splitter = new System.Windows.Forms.Splitter();
			this.shapeListBox = new MindFusion.Diagramming.WinForms.Samples.CS.Reflections.ShapeListBox();
			this.SuspendLayout();
			// 
			// diagramView
			// 
			this.diagramView.AllowDrop = true;
			this.diagramView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(233)))), ((int)(((byte)(233)))));
			this.diagramView.Diagram = this.diagram;
			this.diagramView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diagramView.LicenseKey = null;
			this.diagramView.Location = new System.Drawing.Point(0, 0);
			this.diagramView.Name = "diagramView";
			this.diagramView.Size = new System.Drawing.Size(827, 730);
			this.diagramView.TabIndex = 0;
			// 
			// diagram
			// 
			this.diagram.BackBrush = new MindFusion.Drawing.LinearGradientBrush("270;#FFFCFCFC;#FFE8E8FC;0;0;0;0;");
			// 
			// splitter
			// 
			this.splitter.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter.Location = new System.Drawing.Point(827, 0);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(3, 730);
			this.splitter.TabIndex = 1;
			this.splitter.TabStop = false;
			// 
			// shapeListBox
			// 
			this.shapeListBox.Dock = System.Windows.Forms.DockStyle.Right;
			this.shapeListBox.FormattingEnabled = true;
			this.shapeListBox.Location = new System.Drawing.Point(830, 0);
			this.shapeListBox.Name = "shapeListBox";
			this.shapeListBox.ShapeFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(154)))), ((int)(((byte)(204)))));
			this.shapeListBox.Size = new System.Drawing.Size(178, 730);
			this.shapeListBox.TabIndex = 2;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1008, 730);
			this.Controls.Add(this.diagramView);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.shapeListBox);
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.Name = "MainForm";
			this.Text = "MindFusion.Diagramming Sample: Reflections";
			this.ResumeLayout(false);
		}
		private MindFusion.Diagramming.WinForms.DiagramView diagramView;
		private MindFusion.Diagramming.Diagram diagram;
		private ShapeListBox shapeListBox;
		private System.Windows.Forms.Splitter splitter;
	}
}
