// Stand-in for the barcode library's linear (1-D) symbol, written from part 007's calls; the encoding is
// done by ZXing.Net.
using System;
using ZXing.OneD;

namespace MindFusion.Barcodes
{
	/// <summary>
	/// A linear symbol: modules 0.33 mm wide, bars 15 mm high, a quiet zone of ten modules on each
	/// side, and the content as a text line under the bars, in a band of HeightMeasurePadding units.
	/// </summary>
	public class Barcode1D : Barcode
	{
		const double ModuleWidth = 0.33;
		const double BarHeight = 15;
		const int QuietZone = 10;

		/// <summary>Throws when the format cannot encode the content (e.g. letters in EAN-13).</summary>
		public Barcode1D(string content, BarcodeFormat format)
		{
			bars = CreateWriter(format).encode(content);
			text = content;
		}

		static OneDimensionalCodeWriter CreateWriter(BarcodeFormat format)
		{
			switch (format)
			{
				case BarcodeFormat.Code128: return new Code128Writer();
				case BarcodeFormat.Code39: return new Code39Writer();
				case BarcodeFormat.EAN13: return new EAN13Writer();
				default: throw new ArgumentException("Not a linear format: " + format);
			}
		}

		int Span => bars.Length + 2 * QuietZone;

		public override void Measure(BarcodeCanvas canvas)
		{
			DesiredWidth = Span * canvas.MillimeterToUnitSize(ModuleWidth);
			DesiredHeight = canvas.MillimeterToUnitSize(BarHeight) + HeightMeasurePadding;
		}

		public override void Draw(BarcodeCanvas canvas)
		{
			DrawBars(canvas, canvas.MillimeterToUnitSize(ModuleWidth), canvas.MillimeterToUnitSize(BarHeight));
		}

		/// <summary>The bars stretch over the whole width and over the height less the text band.</summary>
		public override void Draw(BarcodeCanvas canvas, double width, double height)
		{
			DrawBars(canvas, canvas.MillimeterToUnitSize(width) / Span,
				Math.Max(0, canvas.MillimeterToUnitSize(height) - HeightMeasurePadding));
		}

		void DrawBars(BarcodeCanvas canvas, double unit, double barHeight)
		{
			int i = 0;
			while (i < bars.Length)
			{
				if (!bars[i]) { i++; continue; }
				int start = i;
				while (i < bars.Length && bars[i])
					i++;
				canvas.DrawRect((QuietZone + start) * unit, 0, (i - start) * unit, barHeight);
			}

			if (HeightMeasurePadding > 0)
				canvas.DrawString(Span * unit / 2, barHeight, text);
		}

		bool[] bars;
		string text;
	}
}
