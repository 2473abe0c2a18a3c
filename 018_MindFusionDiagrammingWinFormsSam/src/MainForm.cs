/*
 * Builds a small demo diagram when the form loads, paints a custom box onto the diagram's
 * background, and writes the diagram to a PDF, SVG or PNG file. Form1_Load,
 * diagram1_DrawBackground and the three click handlers are wired to their events in
 * InitializeComponent, so the constructor must run first. The three export handlers share one
 * SaveFileDialog, and each sets its extension and filter again before showing it. PDF and SVG go
 * through the library's exporters, while PNG is produced by rendering the diagram to an image.
 */
namespace MindFusion.Diagramming.WinForms.Samples.CS.PdfExporter
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// App's main form.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Configures Diagram and DiagramView.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // The mouse wheel zooms instead of scrolling, and scrollbars are turned back on here
            // after InitializeComponent turned them off.
            this.diagramView1.MouseWheelAction = MindFusion.Diagramming.MouseWheelAction.Zoom;
            this.diagramView1.ShowScrollbars = true;

            // The four numbers give the node's position and size in diagram units, e.g. node1
            // starts at (23, 25) and is 24 by 26.
            ShapeNode node1 = this.diagram1.Factory.CreateShapeNode(23, 25, 24, 26);
            node1.Text = "This example demonstrates some of the " +
                "<color=#ce0000><i>MindFusion.Diagramming</i></color> export capabilities.";
            node1.PolygonalTextLayout = true;
            // Styled text makes the color and italic tags in Text act as formatting, and polygonal
            // layout fits the lines to the shape's outline.
            node1.EnableStyledText = true;
            node1.Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(224, 233, 233));
            node1.Pen = new MindFusion.Drawing.Pen(Color.FromArgb(45, 57, 86));

            ShapeNode node2 = this.diagram1.Factory.CreateShapeNode(55, 25, 23, 22);
            node2.Text = "A node filled with a HatchBrush.";
            node2.Brush = new MindFusion.Drawing.HatchBrush(HatchStyle.LightUpwardDiagonal,
                    Color.FromArgb(45, 57, 86), Color.FromArgb(224, 233, 233));
            node2.Font = new Font("Courier", 10, FontStyle.Bold);
            node2.Pen = new MindFusion.Drawing.Pen(Color.FromArgb(45, 57, 86));

            ShapeNode node3 = this.diagram1.Factory.CreateShapeNode(85, 25, 22, 22);
            node3.Text = "A node filled with a SolidBrush.";
            node3.Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(102, 154, 204));
            node3.Pen = new MindFusion.Drawing.Pen(Color.FromArgb(45, 57, 86));

            ShapeNode node4 = this.diagram1.Factory.CreateShapeNode(55, 55, 22, 22);
            node4.Text = "A node filled with a gradient brush.";
            node4.Brush = new MindFusion.Drawing.LinearGradientBrush(
                Color.FromArgb(224, 233, 233), Color.FromArgb(45, 57, 86), 30.0f);
            node4.Pen = new MindFusion.Drawing.Pen(Color.FromArgb(45, 57, 86));

            ShapeNode node5 = this.diagram1.Factory.CreateShapeNode(85, 55, 22, 22);
            node5.Text = "A node filled with a texture brush.";
            // pbTile is hidden and only carries the resource image, which InitializeComponent has
            // already loaded by the time Load fires.
            node5.Brush = new MindFusion.Drawing.TextureBrush(this.pbTile.Image);
            node5.Pen = new MindFusion.Drawing.Pen(Color.FromArgb(45, 57, 86));
            node5.ImageAlign = MindFusion.Drawing.ImageAlign.Stretch;
            node5.TextBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(224, 233, 233));

            ShapeNode node6 = this.diagram1.Factory.CreateShapeNode(115, 55, 24, 22);
            node6.Text = "And <b>some</b> <i>more</i> " +
                "<color=#0000FF>formatted</color> text.";
            node6.PolygonalTextLayout = true;
            node6.EnableStyledText = true;
            node6.Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(156, 170, 198));
            node6.Pen = new MindFusion.Drawing.Pen(Color.FromArgb(45, 57, 86));
            // Only this node's shadow brush is cleared; the others keep whatever the diagram gives
            // them.
            node6.ShadowBrush = null;

            // The indexer takes column then row, so both cells set below are in the first row.
            TableNode table = this.diagram1.Factory.CreateTableNode(10, 55, 38, 45);
            table[0, 0].Text = "Member";
            table[1, 0].Text = "Description";
            table[0, 0].Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(102, 154, 204));
            table[1, 0].Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(192, 192, 192));
            table.Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(224, 233, 233));

            // The container stays empty and unlinked.
            ContainerNode container = this.diagram1.Factory.CreateContainerNode(115, 5, 38, 45);

            // The links chain node1 through node6 in order; the table and container are left
            // unconnected.
            this.diagram1.Factory.CreateDiagramLink(node1, node2);
            this.diagram1.Factory.CreateDiagramLink(node2, node3);
            this.diagram1.Factory.CreateDiagramLink(node3, node4);
            this.diagram1.Factory.CreateDiagramLink(node4, node5);
            this.diagram1.Factory.CreateDiagramLink(node5, node6);

            // Link lines and arrowheads get the same dark color used for the node outlines.
            this.diagram1.DiagramLinkStyle.Stroke = new MindFusion.Drawing.SolidBrush(Color.FromArgb(45, 57, 86));
            this.diagram1.DiagramLinkStyle.HeadStroke = new MindFusion.Drawing.SolidBrush(Color.FromArgb(45, 57, 86));
        }

        /// <summary>
        /// Exports current diagram to PDF file.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // The dialog is shared, so its extension and filter are reset on every click.
            this.saveFileDialog.DefaultExt = "pdf";
            this.saveFileDialog.Filter = "PDF files|*.pdf";

            // On Cancel nothing is exported.
            if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                Export.PdfExporter pdfExporter = new Export.PdfExporter();
                // diagramView1.Diagram is diagram1, assigned in InitializeComponent.
                pdfExporter.Export(this.diagramView1.Diagram, this.saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Draws background bitmap description.
        /// </summary>
        private void diagram1_DrawBackground(object sender, MindFusion.Diagramming.DiagramEventArgs e)
        {
            // GraphicsUnit.World makes the size 4 a size in the diagram's own coordinates, so the
            // text scales with zoom like the nodes.
            Font mediumFont = new Font("Arial", 4, GraphicsUnit.World);
            Brush brushInk = new SolidBrush(Color.FromArgb(206, 0, 0));
            Brush brushPaper = new SolidBrush(Color.FromArgb(224, 233, 233));
            // A width of 0.1 is likewise in diagram units, giving a thin outline.
            Pen penPaper = new Pen(Color.FromArgb(102, 154, 204), 0.1f);
            // The box sits at the diagram origin and is 40 by 30 units, to the left of node1 at x
            // 23 only partly, so it can sit under nodes.
            RectangleF descriptionRect = new RectangleF(0, 0, 40, 30);

            // Order is important here: we first fill the background and then draw the text,
            // so the text is not hidden under the background we have drawn.
            e.Graphics.FillRectangle(brushPaper,
                descriptionRect.X, descriptionRect.Y, descriptionRect.Width, descriptionRect.Height);
            // The outline is drawn after the fill so the fill doesn't cover it.
            e.Graphics.DrawRectangle(penPaper,
                descriptionRect.X, descriptionRect.Y, descriptionRect.Width, descriptionRect.Height);
            // Passing a rectangle makes DrawString wrap the text inside the box.
            e.Graphics.DrawString("Custom-drawn graphic elements are exported to PDF and SVG too!",
                mediumFont, brushInk, descriptionRect);

            // These GDI objects are created on every background paint, so they are released at the
            // end of each call.
            brushInk.Dispose();
            brushPaper.Dispose();
            penPaper.Dispose();
            mediumFont.Dispose();
        }

        /// <summary>
        /// Exports current diagram to SVG file.
        /// </summary>
        private void btnSvgExport_Click(object sender, EventArgs e)
        {
            this.saveFileDialog.DefaultExt = "svg";
            this.saveFileDialog.Filter = "SVG files|*.svg";

            if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                Export.SvgExporter svgExporter = new Export.SvgExporter();
                // The option is set before Export so it applies to this export.
                svgExporter.ExternalImages = false;
                svgExporter.Export(this.diagramView1.Diagram, this.saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Exports current diagram to PNG file.
        /// </summary>
        private void btnPngExport_Click(object sender, EventArgs e)
        {
            this.saveFileDialog.DefaultExt = "png";
            this.saveFileDialog.Filter = "PNG files|*.png";

            if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The diagram is rendered to an in-memory image, not taken from what the view
                // shows on screen.
                Image target = this.diagram1.CreateImage();
                // Save with only a path does not pick the format from the file's extension.
                target.Save(this.saveFileDialog.FileName);
                target.Dispose();
            }
        }
    }
}
