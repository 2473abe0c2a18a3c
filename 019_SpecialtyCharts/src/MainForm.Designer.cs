using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Spreadsheet;
using MindFusion.Spreadsheet.Charts;

namespace SpecialtyCharts
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private Workbook workbook;
        private WorkbookView workbookView;
        private TextBox txtDescription;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.workbook = new MindFusion.Spreadsheet.Workbook();
            this.workbookView = new MindFusion.Spreadsheet.WorkbookView();
            this.txtDescription = new System.Windows.Forms.TextBox();

            ((System.ComponentModel.ISupportInitialize)(this.workbook)).BeginInit();
            this.SuspendLayout();

            //
            // workbookView
            //
            this.workbookView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.workbookView.DrawFilledCellBorders = true;
            this.workbookView.Location = new System.Drawing.Point(0, 0);
            this.workbookView.Name = "workbookView";
            this.workbookView.ShowHiddenHeaderIndicators = false;
            this.workbookView.Size = new System.Drawing.Size(1067, 493);
            this.workbookView.TabIndex = 0;
            this.workbookView.Workbook = this.workbook;

            //
            // workbook
            //
            this.workbook.Worksheets.Add("Sheet1");

            //
            // txtDescription
            //
            this.txtDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtDescription.Location = new System.Drawing.Point(0, 493);
            this.txtDescription.Margin = new System.Windows.Forms.Padding(4);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.Size = new System.Drawing.Size(1067, 61);
            this.txtDescription.TabIndex = 1;
            this.txtDescription.Text = "This sample demonstrates specialty charts in MindFusion.Spreadsheet, including Heatmap, Funnel, and Tower charts.";

            //
            // MainForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1067, 554);
            this.Controls.Add(this.workbookView);
            this.Controls.Add(this.txtDescription);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MainForm";
            this.Text = "MindFusion.Spreadsheet sample: Specialty Charts";
            this.Load += new System.EventHandler(this.MainForm_Load);

            ((System.ComponentModel.ISupportInitialize)(this.workbook)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
