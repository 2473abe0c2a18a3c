/*
 * Exercises the automatic sizing of BarcodeLabel and the NominalSize measure of BarcodePrinter.
 * Sizes are compared from one step to the next rather than against fixed numbers. Each test
 * changes the content, correction level or format of a single object and checks how the size
 * moves. QR symbols stay square and grow with content and correction level, while linear formats
 * come out wider than tall.
 */
using System.Drawing;
using MindFusion.Barcodes;
using MindFusion.Barcodes.WinForms;
using Xunit;

namespace Tests.Part007
{
	// Only sizes are tested: painting, drawing and printing end in the trial notice, whose text is hidden.
	public class BarcodeSizeTests
	{
		[Fact]
		public void LabelAutoSizeFollowsContentAndFormat()
		{
			using (var label = new BarcodeLabel())
			{
				label.Content = "12345";
				Size shortQr = label.Size;
				// The label's default format gives a square size here.
				Assert.Equal(shortQr.Width, shortQr.Height);

				label.Content = "a longer content needs a larger symbol, 1234567890";
				Size levelM = label.Size;
				Assert.True(levelM.Width > shortQr.Width);

				// A higher QR correction level stores more redundancy, so the same content needs a
				// larger symbol.
				label.QRCorrectionLevel = CorrectionLevel.H;
				Size levelH = label.Size;
				Assert.True(levelH.Width > levelM.Width);

				label.Format = BarcodeFormat.Code128;
				Assert.True(label.Width > label.Height);
				Assert.NotEqual(levelH, label.Size);
			}
		}

		[Fact]
		public void LabelResizesOnlyAtEndInitAndWithAutoSize()
		{
			using (var label = new BarcodeLabel { AutoSize = false, Size = new Size(10, 10) })
			{
				label.Content = "12345";
				Assert.Equal(new Size(10, 10), label.Size);

				// Between BeginInit and EndInit the size must not change even with AutoSize on;
				// the new size appears only after EndInit.
				label.BeginInit();
				label.AutoSize = true;
				label.Format = BarcodeFormat.Code39;
				Assert.Equal(new Size(10, 10), label.Size);
				label.EndInit();
				Assert.True(label.Width > 10 && label.Height > 10);
			}
		}

		[Fact]
		public void LabelKeepsItsSizeForContentTheFormatCannotEncode()
		{
			using (var label = new BarcodeLabel { Format = BarcodeFormat.EAN13, Content = "590123412345" })
			{
				Size encoded = label.Size;
				Assert.True(encoded.Width > encoded.Height);
				// EAN-13 encodes digits only, so the letters cannot be encoded; the label keeps
				// its previous size and does not throw.
				label.Content = "letters";
				Assert.Equal(encoded, label.Size);
			}
		}

		[Fact]
		public void PrinterNominalSizeFollowsContentAndFormat()
		{
			// The 1x1 bitmap only provides a Graphics for NominalSize to measure against.
			using (var bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				var printer = new BarcodePrinter { Content = "12345" };
				Size shortQr = printer.NominalSize(g);

				printer.Content = "a longer content needs a larger symbol, 1234567890";
				Size longQr = printer.NominalSize(g);
				Assert.True(longQr.Width > shortQr.Width && longQr.Height > shortQr.Height);

				printer.Format = BarcodeFormat.Code128;
				Size long1D = printer.NominalSize(g);
				Assert.True(long1D.Width > long1D.Height);
				Assert.NotEqual(longQr, long1D);
			}
		}
	}
}
