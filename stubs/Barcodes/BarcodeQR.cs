// Stand-in for the barcode library's QR symbol, written from part 007's calls; the encoding is done by ZXing.Net.
using System;
using ZXing.QrCode.Internal;

namespace MindFusion.Barcodes
{
	/// <summary>
	/// A QR symbol: square modules of 0.5 mm with a quiet zone of four modules on every side.
	/// QR draws no text line, so HeightMeasurePadding does not change its size.
	/// </summary>
	public class BarcodeQR : Barcode
	{
		const double ModuleSize = 0.5;
		const int QuietZone = 4;

		/// <summary>Throws when the content cannot be encoded (e.g. null or too long).</summary>
		public BarcodeQR(string content, CorrectionLevel level)
		{
			modules = Encoder.encode(content, ToErrorCorrection(level)).Matrix;
		}

		static ErrorCorrectionLevel ToErrorCorrection(CorrectionLevel level)
		{
			switch (level)
			{
				case CorrectionLevel.L: return ErrorCorrectionLevel.L;
				case CorrectionLevel.Q: return ErrorCorrectionLevel.Q;
				case CorrectionLevel.H: return ErrorCorrectionLevel.H;
				default: return ErrorCorrectionLevel.M;
			}
		}

		int Span => modules.Width + 2 * QuietZone;

		public override void Measure(BarcodeCanvas canvas)
		{
			DesiredWidth = DesiredHeight = Span * canvas.MillimeterToUnitSize(ModuleSize);
		}

		public override void Draw(BarcodeCanvas canvas)
		{
			DrawModules(canvas, 0, 0, canvas.MillimeterToUnitSize(ModuleSize));
		}

		/// <summary>The modules stay square: the symbol fills the shorter side and is centred on the other.</summary>
		public override void Draw(BarcodeCanvas canvas, double width, double height)
		{
			double w = canvas.MillimeterToUnitSize(width), h = canvas.MillimeterToUnitSize(height);
			double unit = Math.Min(w, h) / Span;
			DrawModules(canvas, (w - unit * Span) / 2, (h - unit * Span) / 2, unit);
		}

		void DrawModules(BarcodeCanvas canvas, double x, double y, double unit)
		{
			for (int row = 0; row < modules.Height; row++)
			{
				// Runs of dark modules in a row are drawn as one rectangle.
				int col = 0;
				while (col < modules.Width)
				{
					if (modules[col, row] != 1) { col++; continue; }
					int start = col;
					while (col < modules.Width && modules[col, row] == 1)
						col++;
					canvas.DrawRect(x + (QuietZone + start) * unit, y + (QuietZone + row) * unit,
						(col - start) * unit, unit);
				}
			}
		}

		ByteMatrix modules;
	}
}
