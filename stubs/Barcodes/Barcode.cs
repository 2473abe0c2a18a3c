// Stand-in for the barcode library's Barcode base class, BarcodeCanvas, BarcodeFormat and CorrectionLevel,
// written from part 007's calls.
namespace MindFusion.Barcodes
{
	/// <summary>
	/// A barcode symbol that measures and draws itself on a canvas. Sizes on the canvas are in its
	/// units (device pixels for the part's GDI+ canvas); the symbol's own sizes are in millimetres.
	/// </summary>
	public abstract class Barcode
	{
		protected Barcode()
		{
		}

		/// <summary>Draws the symbol at its natural size, from the canvas origin.</summary>
		public abstract void Draw(BarcodeCanvas canvas);

		/// <summary>Draws the symbol stretched into an area of width by height millimetres.</summary>
		public abstract void Draw(BarcodeCanvas canvas, double width, double height);

		/// <summary>Sets DesiredWidth and DesiredHeight to the natural size on the canvas.</summary>
		public abstract void Measure(BarcodeCanvas canvas);

		/// <summary>Extra height, in canvas units, added below the symbol for its text line.</summary>
		public double HeightMeasurePadding { get; set; }

		/// <summary>The width found by the last Measure, in canvas units.</summary>
		public double DesiredWidth { get; protected set; }

		/// <summary>The height found by the last Measure, in canvas units.</summary>
		public double DesiredHeight { get; protected set; }
	}

	/// <summary>The surface a barcode draws on.</summary>
	public interface BarcodeCanvas
	{
		void DrawRect(double x, double y, double width, double height);
		void DrawChar(double x, double y, char ch);
		/// <summary>Draws text centred horizontally on x, with its top at y.</summary>
		void DrawString(double x, double y, string text);
		double MillimeterToUnitPos(double n);
		double MillimeterToUnitSize(double n);
	}

	public enum BarcodeFormat
	{
		QR,
		Code128,
		Code39,
		EAN13
	}

	/// <summary>QR error correction: about 7, 15, 25 and 30 per cent of the symbol can be restored.</summary>
	public enum CorrectionLevel
	{
		L,
		M,
		Q,
		H
	}
}
