using System;
using System.Drawing;
using MindFusion.Barcodes;

namespace MindFusion.Barcodes.WinForms
{
	using System;
	using System.Drawing;
	using System.Reflection;
	using System.Drawing.Printing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using MindFusion.Licensing;

	/// <summary>
	/// The barcode printer component can be used only at run time. 
	/// It can render barcode symbols according to supplied data.
	/// </summary>
	/// <remarks>
	/// The BarcodePrinter component allows rendering barcode symbols at run
	/// time. To fill the component with barcode modules you should specify a 
	/// text or numeric code (set it to the <c>Content</c> property) that will
	/// be encoded using the selected barcode symbol format (set it to the
	/// <c>Format</c> property). Optionally you can customize the colors of
	/// the barcode and its background (<c>ForeColor</c> and <c>BackColor</c>
	/// properties).
	/// </remarks>
	public class BarcodePrinter : Component
	{
		#region Properties

		/// <summary>
		/// The data encoded by the barcode label.
		/// </summary>
		[
			Category("Data"),
			DefaultValue(""),
			Description("Text or numeric code that should be represented as barcode symbol.")
		]
		public string Content
		{
			get
			{
				return data;
			}
			set
			{
				if (data == value)
					return;

				data = value;
				barcode = null;
			}
		}

		/// <summary>
		/// The barcode symbol format.
		/// </summary>
		[
			Category("Data"),
			DefaultValue(typeof(BarcodeFormat), "QR"),
			Description("Specifies the barcode symbol format.")
		]
		public BarcodeFormat Format
		{
			get
			{
				return format;
			}
			set
			{
				if (format == value)
					return;

				format = value;
				barcode = null;
			}
		}

		/// <summary>
		/// The level of error correction protection added by QR barcodes.
		/// </summary>
		[
			Category("Data"),
			DefaultValue(typeof(CorrectionLevel), "M"),
			Description("Specifies the correction level of QR barcodes.")
		]
		public CorrectionLevel QRCorrectionLevel
		{
			get
			{
				return qrCorrectionLevel;
			}
			set
			{
				if (qrCorrectionLevel == value)
					return;

				qrCorrectionLevel = value;
				barcode = null;
			}
		}

		/// <summary>
		/// The color of the barcode modules.
		/// </summary>
		[
			DefaultValue(typeof(Color), "Black"),
			Description("Specifies the color of the barcode modules.")
		]
		public Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				foreColor = value;
			}
		}

		/// <summary>
		/// The background color of the barcode.
		/// </summary>
		[
			DefaultValue(typeof(Color), "White"),
			Description("Specifies the background color.")
		]
		public Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
			}
		}

		/// <summary>
		/// The text font used to draw text in barcode.
		/// </summary>
		public Font Font
		{
			get
			{
				return font;
			}
			set
			{
				font = value;
			}
		}

		/// <summary>
		/// The product's license key.
		/// </summary>
		/// <remarks>
		/// This property must be used to set the license key you have
		/// received when purchasing the control. If you are using the
		/// control as an evaluation version, leave the property empty.
		/// In that case a red trial notice will be drawn over the barcode
		/// when a barcode image is produced.
		/// </remarks>
		[
			Description("The license key of the control."),
			DefaultValue("")
		]
		public string LicenseKey
		{
			get
			{
				return licenseKey;
			}
			set
			{
				if (licenseKey == value)
					return;

				licenseKey = value;
				MindFusion.Licensing.LicenseManager.AddLicense(value);
			}
		}

		#endregion

		#region Licensing

		private static bool IsLicensed
		{
			get
			{
				return MindFusion.Licensing.LicenseManager.CheckLicense
				(
					((ReleaseDateAttribute)Assembly.GetExecutingAssembly().
					GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0]).
					ToDateTime(),
					new string[] { "MindFusion.Barcodes" }
				) == KeyValidity.Valid;
			}
		}

		private static string TrialNoticeText
		{
			get
			{
				return ResourceStrings.GetString(23505);
			}
		}

		private void DrawTrialNotice(Graphics g, int x, int y)
		{
			if (!alerted)
				alerted = IsLicensed;

			if (!alerted)
			{
				Font font = new Font("Verdana", 8.0f);
				SizeF measuredSize = g.MeasureString(TrialNoticeText, font);

				g.FillRectangle
				(
					Brushes.White, 
					(float)(x - 1), (float)(y - 1), 
					measuredSize.Width + 2, measuredSize.Height + 2
				);

				g.DrawString
				(
					TrialNoticeText,
					font,
					Brushes.Red,
					(float)x, (float)y
				);
				font.Dispose();
			}
		}

		#endregion

		#region Feature Methods

		/// <summary>
		/// Same lazy build as the label: an encoding failure falls back to a NullBarcode that draws
		/// nothing.
		/// </summary>
		private void EnsureBarcode()
		{
			if (barcode == null)
			{
				try
				{
					if (Format == BarcodeFormat.QR)
						barcode = new BarcodeQR(Content, QRCorrectionLevel);
					else
					{
						barcode = new Barcode1D(Content, Format);
						barcode.HeightMeasurePadding = GetFontHeight();
					}
				}
				catch (Exception)
				{
					barcode = new NullBarcode();
				}
			}
		}

		/// <summary>
		/// Measures against a throwaway 1x1 bitmap when the caller supplies no graphics context, so
		/// the result uses that bitmap's default resolution.
		/// </summary>
		private double GetFontHeight()
		{
			Bitmap refPoint = new Bitmap(1, 1);
			Graphics g = Graphics.FromImage(refPoint);
			double height = GetFontHeight(g);
			g.Dispose();
			refPoint.Dispose();

			return height;
		}

		/// <summary>
		/// Converts the font size to device pixels on the caller's graphics. PageUnit is restored
		/// afterwards because the context belongs to the caller.
		/// </summary>
		private double GetFontHeight(Graphics g)
		{
			GraphicsUnit originalUnit = g.PageUnit;
			g.PageUnit = Font.Unit;

			PointF original1 = new PointF(0, 0);
			PointF original2 = new PointF(0, Font.Size);

			PointF[] pts = new PointF[] { original1, original2 };

			g.TransformPoints
			(
				System.Drawing.Drawing2D.CoordinateSpace.Device,
				System.Drawing.Drawing2D.CoordinateSpace.Page,
				pts
			);

			g.PageUnit = originalUnit;

			return pts[1].Y - pts[0].Y;
		}

		/// <summary>
		/// Determines the dimensions of the barcode.
		/// </summary>
		/// <param name="graphics">The graphics context the barcode should be measured against.</param>
		/// <returns>The dimensions (in pixels) of the barcode image if its drawn using the specified graphics context.</returns>
		public Size NominalSize(Graphics graphics)
		{
			EnsureBarcode();

			GraphicsBarcodeCanvas canvas = new GraphicsBarcodeCanvas
			(
				graphics, true, foreColor, Font
			);

			// Padding is recalculated for this context, so measuring for a printer and for the
			// screen each uses its own resolution.
			barcode.HeightMeasurePadding = GetFontHeight(graphics);
			barcode.Measure(canvas);

			return new Size
			(
				(int)Math.Round(barcode.DesiredWidth),
				(int)Math.Round(barcode.DesiredHeight)
			);
		}

		/// <summary>
		/// Draw the barcode at the current position using the specified graphics context.
		/// </summary>
		/// <param name="graphics">The graphics context the barcode should be rendered in.</param>
		/// <remarks>
		/// To determine the dimensions of the barcode use the <c>NominalSize</c> method.
		/// </remarks>
		/// <seealso cref="NominalSize">NominalSize Method</seealso>
		private void RenderBarcode(Graphics graphics)
		{
			// Draws at natural size with whole-pixel modules, matching what NominalSize measured.
			GraphicsBarcodeCanvas canvas = new GraphicsBarcodeCanvas
			(
				graphics, true, foreColor, Font
			);

			barcode.HeightMeasurePadding = GetFontHeight(graphics);
			barcode.Draw(canvas);
		}

		private void RenderBarcode(Graphics graphics, int width, int height)
		{
			// Stretches the barcode to fill width by height pixels, with fractional coordinates.
			GraphicsBarcodeCanvas canvas = new GraphicsBarcodeCanvas
			(
				graphics, false, foreColor, Font
			);

			barcode.HeightMeasurePadding = GetFontHeight(graphics);
			barcode.Draw
			(
				canvas,
				PixelToMillimeter(graphics, width),
				PixelToMillimeter(graphics, height)
			);
		}

		/// <summary>
		/// Create an image with fixed width and height.
		/// </summary>
		/// <param name="width">The image width in pixels.</param>
		/// <param name="height">The image height in pixels.</param>
		/// <returns>A stretchable barcode image drawn with fixed width and height.</returns>
		/// <remarks>
		/// If the producer of the barcode has specified padding or 
		/// margin around the barcode, the image will be drawn inside 
		/// the specified area.
		/// </remarks>
		public Bitmap CreateImage(int width, int height)
		{
			// The image is fixed at 96 dpi, so millimetre conversions are deterministic: 1 mm is
			// about 3.78 px.
			Bitmap result = new Bitmap(width, height);
			result.SetResolution(96, 96);
			
			Graphics graphics = Graphics.FromImage(result);
			graphics.Clear(backColor);
			// The trial notice is drawn inside Draw, so it is not repeated here.
			Draw(graphics, 0, 0, width, height);
			graphics.Dispose();

			return result;
		}

		/// <summary>
		/// Create an image with minimal size that allows faithfull rendering of the
		/// barcode.
		/// </summary>
		/// <returns>A non-stretchable barcode image drawn with minimal width and height.</returns>
		/// <remarks>
		/// If the producer of the barcode has specified padding or 
		/// margin around the barcode, the image will be drawn inside 
		/// the specified area.
		/// </remarks>
		public Bitmap CreateImage()
		{
			EnsureBarcode();

			using (Bitmap refPoint = new Bitmap(1, 1))
			{
				refPoint.SetResolution(96, 96);

				// The size is measured on a 96 dpi reference bitmap first, because the result
				// bitmap cannot be created until its size is known.
				Graphics tempGraphics = Graphics.FromImage(refPoint);
				Size size = NominalSize(tempGraphics);
				tempGraphics.Dispose();

				// Content the format cannot encode measures nothing; the image is then one pixel.
				Bitmap result = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
				result.SetResolution(96, 96);

				tempGraphics = Graphics.FromImage(result);
				tempGraphics.Clear(backColor);

				RenderBarcode(tempGraphics);
				DrawTrialNotice(tempGraphics, 0, 0);

				tempGraphics.Dispose();
				return result;
			}
		}

		/// <summary>
		/// Draw a stretchable barcode image in a graphics context.
		/// </summary>
		/// <param name="graphics">The graphics context to use for rendering.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the region to use for rendering.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the region to use for rendering.</param>
		/// <param name="width">The width of the rendering region in pixels.</param>
		/// <param name="height">The height of the rendering region in pixels.</param>
		/// <remarks>
		/// If the producer of the barcode has specified padding or 
		/// margin around the barcode, the image will be drawn inside 
		/// the specified area.
		/// </remarks>
		/// <seealso cref="Draw(Graphics,int,int)">Draw Method</seealso>
		public void Draw(Graphics graphics, int x, int y, int width, int height)
		{
			EnsureBarcode();
			// The caller's transform is saved and restored, so the translation to x, y does not
			// leak out of this call.
			System.Drawing.Drawing2D.GraphicsState originalState = graphics.Save();

			graphics.TranslateTransform(x, y);
			SolidBrush br = new SolidBrush(backColor);
			graphics.FillRectangle(br, 0, 0, width, height);
			br.Dispose();

			RenderBarcode(graphics, width, height);

			graphics.Restore(originalState);
			// Drawn after Restore, so x and y are in the caller's coordinates, at the region's
			// top-left corner.
			DrawTrialNotice(graphics, x, y);
		}

		/// <summary>
		/// Draw the barcode at the specified position using the specified graphics context.
		/// </summary>
		/// <param name="graphics">The graphics context the barcode should be rendered in.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the barcode image.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the barcode image.</param>
		/// <remarks>
		/// To determine the dimensions of the barcode use the <c>NominalSize</c> method.
		/// If the producer of the barcode has specified padding or margin around the barcode, the
		/// padding and margin bands will be drawn behind the barcode.
		/// </remarks>
		/// <seealso cref="Draw(Graphics,int,int,int,int)">Draw Method</seealso>
		public void Draw(Graphics graphics, int x, int y)
		{
			EnsureBarcode();

			// The background is filled over exactly the measured area, so nothing outside the
			// barcode is painted.
			Size nominal = NominalSize(graphics);

			System.Drawing.Drawing2D.GraphicsState originalState = 
				graphics.Save();

			graphics.TranslateTransform(x, y);
			SolidBrush br = new SolidBrush(backColor);
			graphics.FillRectangle(br, 0, 0, nominal.Width, nominal.Height);
			br.Dispose();

			RenderBarcode(graphics);

			graphics.Restore(originalState);
			DrawTrialNotice(graphics, x, y);
		}

		private double PixelToMillimeter(Graphics g, int size)
		{
			return size * 25.4 / g.DpiX;
		}

		/// <summary>
		/// Print barcode label to the printer.
		/// </summary>
		public void Print()
		{
			EnsureBarcode();
			// Nothing is printed or previewed when the content could not be encoded.
			if (barcode is NullBarcode)
				return;

			PrintDialog pd = new PrintDialog();
			pd.AllowPrintToFile = false;
			pd.AllowSomePages = false;
			pd.UseEXDialog = true;

			PrintDocument doc = pd.Document = new PrintDocument();
			// The document name uses at most the first 20 characters of the content.
			doc.DocumentName = "Barcode " + Content.Substring
			(
				0, Math.Min(20, Content.Length)
			);

			if (pd.ShowDialog() == DialogResult.OK)
			{
				// The handler is attached only after OK and detached after printing, so repeated
				// calls never draw a page twice.
				doc.PrintPage += new PrintPageEventHandler
					(OnPrintPage);

				doc.Print();

				doc.PrintPage -= new PrintPageEventHandler
					(OnPrintPage);
			}
		}

		/// <summary>
		/// Preview the barcode label.
		/// </summary>
		public void PrintPreview()
		{
			EnsureBarcode();
			if (barcode is NullBarcode)
				return;

			PrintDocument doc = new PrintDocument();
			doc.DocumentName = "Preview " + Content.Substring
			(
				0, Math.Min(20, Content.Length)
			);

			doc.PrintPage += new PrintPageEventHandler
				(OnPrintPage);

			PrintPreviewDialog dialog = new PrintPreviewDialog();
			dialog.Document = doc;
			dialog.ShowDialog(null);

			doc.PrintPage -= new PrintPageEventHandler
				(OnPrintPage);
			dialog.Dispose();
			doc.Dispose();
		}

		private void OnPrintPage(object sender, PrintPageEventArgs ppea)
		{
			Graphics g = ppea.Graphics;

			System.Drawing.Drawing2D.GraphicsState originalState =
				g.Save();

			// Pixel units keep barcode measurement and page arithmetic in printer device pixels.
			g.PageUnit = GraphicsUnit.Pixel;
			Size barcodeSize = NominalSize(g);

			Margins margins = ppea.PageSettings.Margins;
			// Page margins are in hundredths of an inch. For example, 100 at 600 dpi shifts the
			// origin by 600 px.
			g.TranslateTransform
			(
				margins.Left * g.DpiX / 100,
				margins.Top * g.DpiY / 100
			);

			Rectangle bounds = ppea.MarginBounds;
			// MarginBounds is also in hundredths of an inch; for example, 650 at 600 dpi gives
			// 3900 px.
			bounds.Width = (int)(bounds.Width * g.DpiX / 100);
			bounds.Height = (int)(bounds.Height * g.DpiY / 100);

			// baseline grid
			int cols = Math.Max(1, bounds.Width / barcodeSize.Width);
			int rows = Math.Max(1, bounds.Height / barcodeSize.Height);
			for (int i = 0; i < cols; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					System.Drawing.Drawing2D.GraphicsState baselineState =
						g.Save();

					// Each cell is offset from the margin origin, and its own saved state is
					// restored, so the offsets do not accumulate.
					g.TranslateTransform(i * barcodeSize.Width, j * barcodeSize.Height);
					RenderBarcode(g);
					DrawTrialNotice(g, 0, 0);

					g.Restore(baselineState);
				}
			}

			g.Restore(originalState);
			// Everything is drawn on a single page.
			ppea.HasMorePages = false;
		}

		#endregion

		#region Fields

		string licenseKey;

		string data = "";
		BarcodeFormat format = BarcodeFormat.QR;
		CorrectionLevel qrCorrectionLevel = CorrectionLevel.M;
		Color foreColor = Color.Black;
		Color backColor = Color.White;
		/// <summary>
		/// This default is used until Font is set.
		/// </summary>
		Font font = new Font("Arial", 10);

		bool alerted;
		Barcode barcode;
		#endregion
	}
}

#region GraphicsBarcodeCanvas Class

internal class GraphicsBarcodeCanvas : BarcodeCanvas
{
	public GraphicsBarcodeCanvas(Graphics g, bool integerCoordinates, Color color, Font font)
	{
		this.g = g;
		this.integerCoordinates = integerCoordinates;
		this.color = color;
		this.font = font;
	}

	/// <summary>
	/// Each module gets its own brush, created and disposed per call.
	/// </summary>
	public void DrawRect(double x, double y, double width, double height)
	{
		SolidBrush br = new SolidBrush(color);

		if (integerCoordinates)
			g.FillRectangle(br, (int)Math.Round(x), (int)Math.Round(y),
				(int)Math.Round(width), (int)Math.Round(height));
		else
			g.FillRectangle(br, (float)x, (float)y, (float)width, (float)height);

		br.Dispose();
	}

	public void DrawChar(double x, double y, char ch)
	{
		SolidBrush br = new SolidBrush(color);

		StringFormat xformChar = new StringFormat();
		xformChar.LineAlignment = StringAlignment.Near;
		// Text is centred horizontally on x, with its top edge at y.
		xformChar.Alignment = StringAlignment.Center;

		if (integerCoordinates)
			g.DrawString(ch.ToString(), font, br, (int)x, (int)y, xformChar);
		else
			g.DrawString(ch.ToString(), font, br, (float)x, (float)y, xformChar);

		br.Dispose();
		xformChar.Dispose();
	}

	public void DrawString(double x, double y, string text)
	{
		SolidBrush br = new SolidBrush(color);

		StringFormat xformChar = new StringFormat();
		xformChar.LineAlignment = StringAlignment.Near;
		xformChar.Alignment = StringAlignment.Center;

		if (integerCoordinates)
			g.DrawString(text, font, br, (int)x, (int)y, xformChar);
		else
			g.DrawString(text, font, br, (float)x, (float)y, xformChar);

		br.Dispose();
		xformChar.Dispose();
	}

	public double MillimeterToUnitPos(double n)
	{
		// Converts millimetres to device pixels using the horizontal resolution, for both axes.
		n = g.DpiX * n / 25.4;

		if (integerCoordinates)
			return (int)Math.Round(n);
		else
			return n;
	}

	public double MillimeterToUnitSize(double n)
	{
		n = g.DpiX * n / 25.4;

		if (integerCoordinates)
		{
			// In pixel-snapped mode no size drops below 1 px, so thin modules remain visible and
			// rounding keeps the ratio of narrow and wide bars. For example, 0.25 mm at 96 dpi (0.94
			// px) becomes 1 px and 0.5 mm (1.89 px) becomes 2 px.
			if (n < 1)
				return 1;
		}

		if (integerCoordinates)
			return (int)Math.Round(n);
		else
			return n;
	}

	Graphics g;
	bool integerCoordinates;
	Color color;
	Font font;
}

#endregion

#region NullBarcode Class

/// <summary>
/// Stands in when encoding fails. It draws nothing and measures nothing.
/// </summary>
internal class NullBarcode : Barcode
{
	public override void Draw(BarcodeCanvas canvas)
	{
	}

	public override void Draw(BarcodeCanvas canvas, double width, double height)
	{
	}

	public override void Measure(BarcodeCanvas canvas)
	{
	}
}

#endregion
