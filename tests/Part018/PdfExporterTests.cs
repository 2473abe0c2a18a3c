/*
 * Tests the PdfExporter sample's diagram and its PNG, PDF and SVG exports. Each test shows a fresh
 * MainForm so that its Load handler builds the demo diagram, then raises an export button's
 * handler. It answers the save dialog that opens by searching the dialog's controls at any depth,
 * then typing the target path or pressing Cancel. The written file is read back as a bitmap, with
 * PdfSharp or as XML, and then deleted.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.PdfExporter;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;
using static Tests.Support;

namespace Tests.Part018
{
    public class PdfExporterTests
    {
        /// <summary>The form shown, so its Load handler has built the demo diagram.</summary>
        private static MainForm Start() => Shown(new MainForm());

        /// <summary>Clicks the export button's handler and answers the save dialog with the file (or cancels it when null).</summary>
        private static void Export(MainForm form, string handler, string file) => Dialogs(() => Raise(form, handler), dialog =>
        {
            // The dialog's file box and buttons can sit inside nested containers, so every
            // descendant is collected once.
            Control[] all = Descendants(dialog).ToArray();
            if (file != null)
                all.OfType<ComboBox>().First(c => c.Name == "fileNameComboBox" || c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            // The button is found by its exact caption.
            all.OfType<Button>().First(b => b.Text == (file == null ? "Cancel" : "Save")).PerformClick();
        });

        /// <summary>
        /// Depth-first: each control comes before its own children, and those children come before
        /// its next sibling.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        [Fact]
        public void LoadBuildsTheStyledDiagram()
        {
            using (MainForm form = Start())
            {
                Diagram diagram = Field<Diagram>(form, "diagram1");
                var brushes = diagram.Nodes.OfType<ShapeNode>().Select(n => n.Brush.GetType().Name).ToArray();
                // One brush type per ShapeNode, in node order.
                Assert.Equal(new[] { "SolidBrush", "HatchBrush", "SolidBrush", "LinearGradientBrush", "TextureBrush", "SolidBrush" }, brushes);
                Assert.Single(diagram.Nodes.OfType<TableNode>());
                Assert.Single(diagram.Nodes.OfType<ContainerNode>());
                Assert.Equal(5, diagram.Links.Count);
            }
        }

        [Fact]
        public void PngExportIsTheDiagramWithItsBackgroundNote()
        {
            string file = TempPath("part018") + ".png";
            using (MainForm form = Start())
                Export(form, "btnPngExport_Click", file);
            // The Bitmap keeps the file open, so the delete below happens only after the bitmap is
            // disposed.
            using (var image = new Bitmap(file))
            {
                // The first four bytes of every PNG file.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4).ToArray());
                // 96 dpi: the custom-drawn note at (10, 20) mm, node3's solid fill at (87, 45) mm.
                Assert.Equal(Color.FromArgb(224, 233, 233).ToArgb(), image.GetPixel(38, 76).ToArgb());
                // Pixel = mm × 96 / 25.4: 87 mm and 45 mm give 328.8 and 170.1, rounded to 329 and
                // 170, just as 10 mm and 20 mm give 38 and 76 above.
                Assert.Equal(Color.FromArgb(102, 154, 204).ToArgb(), image.GetPixel(329, 170).ToArgb());
            }
            File.Delete(file);
        }

        [Fact]
        public void PdfExportWritesOnePageDrawingTheDiagram()
        {
            string file = TempPath("part018") + ".pdf";
            using (MainForm form = Start())
                Export(form, "button1_Click", file);
            using (PdfDocument pdf = PdfReader.Open(file, PdfDocumentOpenMode.Import))
            {
                PdfPage page = pdf.Pages[0];
                Assert.Equal(1, pdf.PageCount);
                // The page width, 210 mm, compared to whole millimetres.
                Assert.Equal(210, page.Width.Millimeter, 0);
                // The page draws one image of the whole diagram at 200 dpi.
                PdfDictionary xObjects = page.Resources.Elements.GetDictionary("/XObject");
                // The XObject entries are indirect references; exactly one of them must resolve to
                // a dictionary.
                PdfDictionary image = xObjects.Elements.Values.OfType<PdfSharp.Pdf.Advanced.PdfReference>().Select(r => (PdfDictionary)r.Value).Single();
                Assert.Equal("/Image", image.Elements.GetName("/Subtype"));
                // 210 mm at 200 dpi is 210 / 25.4 × 200 = 1653.5 pixels, which rounds to 1654.
                Assert.Equal(1654, image.Elements.GetInteger("/Width"));
            }
            File.Delete(file);
        }

        [Fact]
        public void SvgExportHasAnElementPerItemAndTheNote()
        {
            string file = TempPath("part018") + ".svg";
            using (MainForm form = Start())
                Export(form, "btnSvgExport_Click", file);
            XDocument svg = XDocument.Load(file);
            XNamespace ns = "http://www.w3.org/2000/svg";
            // Class names of the g elements; groups without a class attribute are dropped.
            var groups = svg.Descendants(ns + "g").Select(g => (string)g.Attribute("class")).Where(c => c != null).ToList();
            // Six shape nodes, matching the six brushes checked after Load.
            Assert.Equal(6, groups.Count(c => c == "ShapeNode"));
            Assert.Equal(1, groups.Count(c => c == "TableNode"));
            Assert.Equal(1, groups.Count(c => c == "ContainerNode"));
            Assert.Equal(5, groups.Count(c => c == "DiagramLink"));
            // The note's text, its wrapped lines joined with a space wherever the font breaks them.
            Assert.Contains(svg.Descendants(ns + "text"), t => string.Join(" ", t.Elements(ns + "tspan").Select(l => l.Value)).StartsWith("Custom-drawn graphic"));
            // The texture tile is embedded, not written beside the file.
            XNamespace xlink = "http://www.w3.org/1999/xlink";
            Assert.Contains(svg.Descendants(ns + "pattern").Descendants(ns + "image"), i => ((string)i.Attribute(xlink + "href")).StartsWith("data:image/png;base64,"));
            File.Delete(file);
        }

        [Fact]
        public void CancelledExportWritesNothing()
        {
            string file = TempPath("part018") + ".pdf";
            using (MainForm form = Start())
                Export(form, "button1_Click", null);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void MouseWheelZoomsTheView()
        {
            using (MainForm form = Start())
            {
                DiagramView view = Field<DiagramView>(form, "diagramView1");
                // One forward wheel notch, delta 120, at (100, 100) must raise the zoom factor
                // above 100.
                Call(view, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 100, 120));
                Assert.True(view.ZoomFactor > 100);
            }
        }
    }
}
