/*
 * Lets the user view and edit a FloorplanDiagram's settings. The constructor copies the diagram's
 * units, scaling factor, optional real-world size and background image settings into the controls.
 * Switching between feet and meters rescales the scaling-factor text. OK writes every field back
 * onto the same diagram object, using a fallback for any text that does not parse, then closes.
 * Cancel closes without writing anything. Both buttons also carry a DialogResult, so the caller
 * can tell which one closed the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FloorplanDesigner
{
    public class FormSettings : Form
    {
        /// <summary>
        /// isNew only chooses the header text; every control is filled from the diagram either way.
        /// </summary>
        public FormSettings(FloorplanDiagram floorplanDiagram, bool isNew)
        {
            InitializeComponent();

            _floorplanDiagram = floorplanDiagram;

            if (isNew)
            {
                lblHeader.Text = "Specify the settings for the new floorplan:";
            }
            else
            {
                lblHeader.Text = "Current settings for the floorplan:";
            }

            // Checking rbFeet here raises FeetVsMeters_CheckedChanged while the scaling text still
            // holds the designer's "-1", so the handler returns early. Because of that, the
            // scaling factor must be filled in after this switch. A units value not listed here
            // leaves the designer default, Meters.
            switch (floorplanDiagram.RealWorldUnits)
            {
                case ERealWorldUnits.eFeet:
                    rbFeet.Checked = true;
                    break;
                case ERealWorldUnits.eMeters:
                    rbMeters.Checked = true;
                    break;
            }

            tbScalingFactor.Text = floorplanDiagram.ScalingFactor.ToString();

            // The size boxes are filled only when both dimensions are positive. Otherwise they
            // stay blank, and OK then stores 0 for each.
            if (floorplanDiagram.RealWorldSizeX > 0 & floorplanDiagram.RealWorldSizeY > 0)
            {
                tbSizeX.Text = floorplanDiagram.RealWorldSizeX.ToString();
                tbSizeY.Text = floorplanDiagram.RealWorldSizeY.ToString();
            }

            tbBackgroundImageFile.Text = floorplanDiagram.BackgroundImageFile;
            tbBackgroundScaling.Text = floorplanDiagram.BackgroundScaling.ToString();
            tbBackgroundOpacity.Text = floorplanDiagram.BackgroundOpacity.ToString();
        }

        /// <summary>
        /// Wired only to rbFeet.CheckedChanged, which fires both when Feet is checked and when
        /// Meters takes the check. The current factor is converted by the ratio of the two default
        /// constants, then rounded half up by adding 0.5 and truncating. For example, with
        /// constants 16 and 50, going from meters to feet turns 100 into 100*16/50+0.5 = 32.5,
        /// which truncates to 32.
        /// </summary>
        private void FeetVsMeters_CheckedChanged(object sender, EventArgs e)
        {
            // Skips the designer's placeholder text so the constructor's radio setup does not
            // convert it.
            if (tbScalingFactor.Text == "-1") return;

            if (float.TryParse(tbScalingFactor.Text, out var currentScalingFactor))
            {
                if (rbFeet.Checked)
                    tbScalingFactor.Text = ((int)(currentScalingFactor * FloorplanDiagram.CDefaultScalingForFeet / FloorplanDiagram.CDefaultScalingForMeters + 0.5)).ToString();
                else
                    tbScalingFactor.Text = ((int)(currentScalingFactor * FloorplanDiagram.CDefaultScalingForMeters / FloorplanDiagram.CDefaultScalingForFeet + 0.5)).ToString();
            }
            else
            {
                // Text that does not parse as a number is replaced by the selected unit's default.
                tbScalingFactor.Text = rbFeet.Checked ? FloorplanDiagram.CDefaultScalingForFeet.ToString() : FloorplanDiagram.CDefaultScalingForMeters.ToString();
            }
        }

        /// <summary>
        /// Cancelling the file dialog leaves the path text unchanged. After a selection, a missing
        /// file only produces a warning, and the path is kept.
        /// </summary>
        private void BackgroundBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = "Open Background Image File";
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                openFileDialog.Filter = "Image Files (*.bmp;*.gif;*.jpg;*.png;*.tif)|*.bmp;*.gif;*.jpg;*.png;*.tif|" + "All Files (*.*)|*.*";

                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                tbBackgroundImageFile.Text = openFileDialog.FileName;
            }

            if (!File.Exists(tbBackgroundImageFile.Text))
            {
                MessageBox.Show("Specified file does not exist.", "MindFusion.Diagramming Sample: Floorplan Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Each numeric box falls back to its own value when it does not parse as an integer. The
        /// fallbacks are -1 for the scaling factor, 0 for the sizes, 100 for background scaling and
        /// the diagram's default opacity. A decimal such as "16.5" therefore stores -1.
        /// </summary>
        private void Ok_Click(object sender, EventArgs e)
        {
            if (rbFeet.Checked)
                _floorplanDiagram.RealWorldUnits = ERealWorldUnits.eFeet;
            else
                _floorplanDiagram.RealWorldUnits = ERealWorldUnits.eMeters;

            _floorplanDiagram.ScalingFactor = GetIntFromTextBox(tbScalingFactor, -1);
            _floorplanDiagram.RealWorldSizeX = GetIntFromTextBox(tbSizeX, 0);
            _floorplanDiagram.RealWorldSizeY = GetIntFromTextBox(tbSizeY, 0);
            _floorplanDiagram.BackgroundImageFile = tbBackgroundImageFile.Text.Trim();
            _floorplanDiagram.BackgroundScaling = GetIntFromTextBox(tbBackgroundScaling, 100);
            _floorplanDiagram.BackgroundOpacity = GetIntFromTextBox(tbBackgroundOpacity, FloorplanDiagram.CDefaultBackgroundOpacity);

            Close();
        }

        /// <summary>
        /// The text is trimmed and then parsed. Empty, non-integer or out-of-range text returns
        /// defaultValue.
        /// </summary>
        private static int GetIntFromTextBox(TextBox textBox, int defaultValue)
        {
            if (int.TryParse(textBox.Text.Trim(), out var value))
            {
                return value;
            }
            return defaultValue;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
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
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblHeader = new System.Windows.Forms.Label();
            this.rbMeters = new System.Windows.Forms.RadioButton();
            this.lblMeasureUnits = new System.Windows.Forms.Label();
            this.rbFeet = new System.Windows.Forms.RadioButton();
            this.lblScalingFactor = new System.Windows.Forms.Label();
            this.tbScalingFactor = new System.Windows.Forms.TextBox();
            this.lblScalingInfo = new System.Windows.Forms.Label();
            this.lblBackground = new System.Windows.Forms.Label();
            this.tbBackgroundImageFile = new System.Windows.Forms.TextBox();
            this.btnBackgroundBrowse = new System.Windows.Forms.Button();
            this.tbBackgroundScaling = new System.Windows.Forms.TextBox();
            this.lblBackgroundScaling = new System.Windows.Forms.Label();
            this.tbBackgroundOpacity = new System.Windows.Forms.TextBox();
            this.lblBackgroundOpacity = new System.Windows.Forms.Label();
            this.tbSizeY = new System.Windows.Forms.TextBox();
            this.lblSizeBy = new System.Windows.Forms.Label();
            this.tbSizeX = new System.Windows.Forms.TextBox();
            this.lblSize = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // btnOk
            //
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(336, 292);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 18;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.Ok_Click);
            //
            // btnCancel
            //
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(449, 292);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.Cancel_Click);
            //
            // lblHeader
            //
            this.lblHeader.AutoSize = true;
            this.lblHeader.Location = new System.Drawing.Point(12, 19);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(171, 13);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "Header text - depends on usage ...";
            //
            // rbMeters
            //
            this.rbMeters.AutoSize = true;
            this.rbMeters.Checked = true;
            this.rbMeters.Location = new System.Drawing.Point(205, 60);
            this.rbMeters.Name = "rbMeters";
            this.rbMeters.Size = new System.Drawing.Size(57, 17);
            this.rbMeters.TabIndex = 3;
            this.rbMeters.TabStop = true;
            this.rbMeters.Text = "Meters";
            this.rbMeters.UseVisualStyleBackColor = true;
            //
            // lblMeasureUnits
            //
            this.lblMeasureUnits.AutoSize = true;
            this.lblMeasureUnits.Location = new System.Drawing.Point(12, 60);
            this.lblMeasureUnits.Name = "lblMeasureUnits";
            this.lblMeasureUnits.Size = new System.Drawing.Size(112, 13);
            this.lblMeasureUnits.TabIndex = 1;
            this.lblMeasureUnits.Text = "Units of measurement:";
            //
            // rbFeet
            //
            this.rbFeet.AutoSize = true;
            this.rbFeet.Location = new System.Drawing.Point(136, 60);
            this.rbFeet.Name = "rbFeet";
            this.rbFeet.Size = new System.Drawing.Size(46, 17);
            this.rbFeet.TabIndex = 2;
            this.rbFeet.Text = "Feet";
            this.rbFeet.UseVisualStyleBackColor = true;
            this.rbFeet.CheckedChanged += new System.EventHandler(this.FeetVsMeters_CheckedChanged);
            //
            // lblScalingFactor
            //
            this.lblScalingFactor.AutoSize = true;
            this.lblScalingFactor.Location = new System.Drawing.Point(12, 100);
            this.lblScalingFactor.Name = "lblScalingFactor";
            this.lblScalingFactor.Size = new System.Drawing.Size(240, 13);
            this.lblScalingFactor.TabIndex = 4;
            this.lblScalingFactor.Text = "Scaling factor (number of pixels per foot or meter):";
            //
            // tbScalingFactor
            //
            this.tbScalingFactor.Location = new System.Drawing.Point(258, 97);
            this.tbScalingFactor.Name = "tbScalingFactor";
            this.tbScalingFactor.Size = new System.Drawing.Size(43, 20);
            this.tbScalingFactor.TabIndex = 5;
            this.tbScalingFactor.Text = "-1";
            this.tbScalingFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblScalingInfo
            //
            this.lblScalingInfo.AutoSize = true;
            this.lblScalingInfo.Location = new System.Drawing.Point(322, 100);
            this.lblScalingInfo.Name = "lblScalingInfo";
            this.lblScalingInfo.Size = new System.Drawing.Size(196, 13);
            this.lblScalingInfo.TabIndex = 6;
            this.lblScalingInfo.Text = "(Default is 16 for feet and 50 for meters.)";
            //
            // lblBackground
            //
            this.lblBackground.AutoSize = true;
            this.lblBackground.Location = new System.Drawing.Point(12, 194);
            this.lblBackground.Name = "lblBackground";
            this.lblBackground.Size = new System.Drawing.Size(115, 13);
            this.lblBackground.TabIndex = 11;
            this.lblBackground.Text = "Background image file:";
            //
            // tbBackgroundImageFile
            //
            this.tbBackgroundImageFile.Location = new System.Drawing.Point(15, 216);
            this.tbBackgroundImageFile.Name = "tbBackgroundImageFile";
            this.tbBackgroundImageFile.Size = new System.Drawing.Size(513, 20);
            this.tbBackgroundImageFile.TabIndex = 13;
            //
            // btnBackgroundBrowse
            //
            this.btnBackgroundBrowse.Location = new System.Drawing.Point(136, 189);
            this.btnBackgroundBrowse.Name = "btnBackgroundBrowse";
            this.btnBackgroundBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBackgroundBrowse.TabIndex = 12;
            this.btnBackgroundBrowse.Text = "Browse";
            this.btnBackgroundBrowse.UseVisualStyleBackColor = true;
            this.btnBackgroundBrowse.Click += new System.EventHandler(this.BackgroundBrowse_Click);
            //
            // tbBackgroundScaling
            //
            this.tbBackgroundScaling.Location = new System.Drawing.Point(153, 246);
            this.tbBackgroundScaling.Name = "tbBackgroundScaling";
            this.tbBackgroundScaling.Size = new System.Drawing.Size(43, 20);
            this.tbBackgroundScaling.TabIndex = 15;
            this.tbBackgroundScaling.Text = "100";
            this.tbBackgroundScaling.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblBackgroundScaling
            //
            this.lblBackgroundScaling.AutoSize = true;
            this.lblBackgroundScaling.Location = new System.Drawing.Point(12, 249);
            this.lblBackgroundScaling.Name = "lblBackgroundScaling";
            this.lblBackgroundScaling.Size = new System.Drawing.Size(135, 13);
            this.lblBackgroundScaling.TabIndex = 14;
            this.lblBackgroundScaling.Text = "Background image scaling:";
            //
            // tbBackgroundOpacity
            //
            this.tbBackgroundOpacity.Location = new System.Drawing.Point(358, 246);
            this.tbBackgroundOpacity.Name = "tbBackgroundOpacity";
            this.tbBackgroundOpacity.Size = new System.Drawing.Size(43, 20);
            this.tbBackgroundOpacity.TabIndex = 17;
            this.tbBackgroundOpacity.Text = "30";
            this.tbBackgroundOpacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblBackgroundOpacity
            //
            this.lblBackgroundOpacity.AutoSize = true;
            this.lblBackgroundOpacity.Location = new System.Drawing.Point(217, 249);
            this.lblBackgroundOpacity.Name = "lblBackgroundOpacity";
            this.lblBackgroundOpacity.Size = new System.Drawing.Size(136, 13);
            this.lblBackgroundOpacity.TabIndex = 16;
            this.lblBackgroundOpacity.Text = "Background image opacity:";
            //
            // tbSizeY
            //
            this.tbSizeY.Location = new System.Drawing.Point(292, 137);
            this.tbSizeY.Name = "tbSizeY";
            this.tbSizeY.Size = new System.Drawing.Size(54, 20);
            this.tbSizeY.TabIndex = 10;
            this.tbSizeY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblSizeBy
            //
            this.lblSizeBy.AutoSize = true;
            this.lblSizeBy.Location = new System.Drawing.Point(255, 140);
            this.lblSizeBy.Name = "lblSizeBy";
            this.lblSizeBy.Size = new System.Drawing.Size(14, 13);
            this.lblSizeBy.TabIndex = 9;
            this.lblSizeBy.Text = "X";
            //
            // tbSizeX
            //
            this.tbSizeX.Location = new System.Drawing.Point(184, 137);
            this.tbSizeX.Name = "tbSizeX";
            this.tbSizeX.Size = new System.Drawing.Size(54, 20);
            this.tbSizeX.TabIndex = 8;
            this.tbSizeX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblSize
            //
            this.lblSize.AutoSize = true;
            this.lblSize.Location = new System.Drawing.Point(12, 140);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(156, 13);
            this.lblSize.TabIndex = 7;
            this.lblSize.Text = "Initial size of floorplan (optional):";
            //
            // FormSettings
            //
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(540, 332);
            this.Controls.Add(this.tbSizeY);
            this.Controls.Add(this.lblSizeBy);
            this.Controls.Add(this.tbSizeX);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.tbBackgroundOpacity);
            this.Controls.Add(this.lblBackgroundOpacity);
            this.Controls.Add(this.tbBackgroundScaling);
            this.Controls.Add(this.lblBackgroundScaling);
            this.Controls.Add(this.btnBackgroundBrowse);
            this.Controls.Add(this.tbBackgroundImageFile);
            this.Controls.Add(this.lblBackground);
            this.Controls.Add(this.lblScalingInfo);
            this.Controls.Add(this.tbScalingFactor);
            this.Controls.Add(this.lblScalingFactor);
            this.Controls.Add(this.rbMeters);
            this.Controls.Add(this.lblMeasureUnits);
            this.Controls.Add(this.rbFeet);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.ShowIcon = false;
            this.Text = "Floorplan Settings";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Held by reference; Ok_Click changes this diagram in place.
        /// </summary>
        private readonly FloorplanDiagram _floorplanDiagram;

        private IContainer components;

        private Button btnOk;

        private Button btnCancel;

        private Label lblHeader;

        private RadioButton rbMeters;

        private Label lblMeasureUnits;

        private RadioButton rbFeet;

        private Label lblScalingFactor;

        private TextBox tbScalingFactor;

        private Label lblScalingInfo;

        private Label lblBackground;

        private TextBox tbBackgroundImageFile;

        private Button btnBackgroundBrowse;

        private TextBox tbBackgroundScaling;

        private Label lblBackgroundScaling;

        private TextBox tbBackgroundOpacity;

        private Label lblBackgroundOpacity;

        private TextBox tbSizeY;

        private Label lblSizeBy;

        private TextBox tbSizeX;

        private Label lblSize;
    }
}
