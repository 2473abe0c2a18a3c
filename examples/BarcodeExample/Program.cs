// Example for part 007: a BarcodeLabel and a BarcodePrinter with some content, and their sizes.
// Usage: mono BarcodeExample.exe [CONTENT]   (needs a display: the label measures on its window)
using System;
using System.Drawing;
using MindFusion.Barcodes;
using MindFusion.Barcodes.WinForms;

static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		string content = args.Length > 0 ? args[0] : "https://example.org/item/4711";

		var label = new BarcodeLabel();
		label.BeginInit();
		label.Content = content;
		label.Format = BarcodeFormat.QR;
		label.QRCorrectionLevel = CorrectionLevel.H;
		label.EndInit();
		Console.WriteLine("BarcodeLabel, QR level H:   " + label.Size.Width + " x " + label.Size.Height + " px");

		label.Format = BarcodeFormat.Code128;
		Console.WriteLine("BarcodeLabel, Code 128:     " + label.Size.Width + " x " + label.Size.Height + " px");

		var printer = new BarcodePrinter { Content = content };
		using (var bitmap = new Bitmap(1, 1))
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			bitmap.SetResolution(96, 96);
			foreach (BarcodeFormat format in new[] { BarcodeFormat.QR, BarcodeFormat.Code128 })
			{
				printer.Format = format;
				Size size = printer.NominalSize(g);
				Console.WriteLine(("BarcodePrinter, " + format + ":").PadRight(28) + size.Width + " x " + size.Height + " px at 96 dpi");
			}
		}
	}
}
