namespace MindFusion.Diagramming.WinForms.Samples.CS.PdfExporter
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MindFusion.Diagramming;
    using MindFusion.Diagramming.Export;
    using MindFusion.Drawing;

    /// <summary>
    /// App's main form.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// PictureBox control used to provide the image for the TextureBrush used to fill one of
        /// the demo nodes.
        /// </summary>
        private PictureBox pbTile;

        /// <summary>
        /// Launches PDF exporter.
        /// </summary>
        private Button btnPdfExport;

        /// <summary>
        /// Launches SVG exporter.
        /// </summary>
        private Button btnSvgExport;

        /// <summary>
        /// Provides means to specify name where image will be exported.
        /// </summary>
        private SaveFileDialog saveFileDialog;

        /// <summary>
        /// Launches PNG exporter.
        /// </summary>
        private Button btnPngExport;

        /// <summary>
        /// The diagram that gets exported.
        /// </summary>
        private MindFusion.Diagramming.Diagram diagram1;

        /// <summary>
        /// Presents diagram1.
        /// </summary>
        private DiagramView diagramView1;

        /// <summary>
        /// Description label.
        /// </summary>
        private Label label1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.diagram1 = new MindFusion.Diagramming.Diagram();
            this.diagramView1 = new MindFusion.Diagramming.WinForms.DiagramView();
            this.label1 = new System.Windows.Forms.Label();
            this.btnPdfExport = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.pbTile = new System.Windows.Forms.PictureBox();
            this.btnSvgExport = new System.Windows.Forms.Button();
            this.btnPngExport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbTile)).BeginInit();
            this.SuspendLayout();
            // 
            // diagram1
            // 
            this.diagram1.DrawBackground += new System.EventHandler<MindFusion.Diagramming.DiagramEventArgs>(this.diagram1_DrawBackground);
            // 
            // diagramView1
            // 
            this.diagramView1.Diagram = this.diagram1;
            this.diagramView1.Location = new System.Drawing.Point(0, 0);
            this.diagramView1.Name = "diagramView1";
            this.diagramView1.ShowScrollbars = false;
            this.diagramView1.Size = new System.Drawing.Size(632, 434);
            this.diagramView1.TabIndex = 0;
            this.diagramView1.Text = "diagramView1";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Location = new System.Drawing.Point(12, 440);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(473, 84);
            this.label1.TabIndex = 1;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // btnPdfExport
            // 
            this.btnPdfExport.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPdfExport.Location = new System.Drawing.Point(491, 440);
            this.btnPdfExport.Name = "btnPdfExport";
            this.btnPdfExport.Size = new System.Drawing.Size(128, 23);
            this.btnPdfExport.TabIndex = 2;
            this.btnPdfExport.Text = "Export to PDF";
            this.btnPdfExport.Click += new System.EventHandler(this.button1_Click);
            // 
            // pbTile
            // 
            this.pbTile.Image = ((System.Drawing.Image)(resources.GetObject("pbTile.Image")));
            this.pbTile.Location = new System.Drawing.Point(452, 498);
            this.pbTile.Name = "pbTile";
            this.pbTile.Size = new System.Drawing.Size(16, 16);
            this.pbTile.TabIndex = 3;
            this.pbTile.TabStop = false;
            this.pbTile.Visible = false;
            // 
            // btnSvgExport
            // 
            this.btnSvgExport.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSvgExport.Location = new System.Drawing.Point(491, 469);
            this.btnSvgExport.Name = "btnSvgExport";
            this.btnSvgExport.Size = new System.Drawing.Size(128, 23);
            this.btnSvgExport.TabIndex = 4;
            this.btnSvgExport.Text = "Export to SVG";
            this.btnSvgExport.Click += new System.EventHandler(this.btnSvgExport_Click);
            // 
            // btnPngExport
            // 
            this.btnPngExport.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPngExport.Location = new System.Drawing.Point(491, 498);
            this.btnPngExport.Name = "btnPngExport";
            this.btnPngExport.Size = new System.Drawing.Size(128, 23);
            this.btnPngExport.TabIndex = 5;
            this.btnPngExport.Text = "Export to PNG";
            this.btnPngExport.Click += new System.EventHandler(this.btnPngExport_Click);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(631, 533);
            this.Controls.Add(this.btnPngExport);
            this.Controls.Add(this.btnSvgExport);
            this.Controls.Add(this.pbTile);
            this.Controls.Add(this.btnPdfExport);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.diagramView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: PDF Exporter";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbTile)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Inititializes components.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }
    }
}
