namespace MindFusion.Barcodes.WinForms
{
	using System;
	using System.Drawing;
	using System.Reflection;
	using System.ComponentModel;
	using System.Windows.Forms;

	using MindFusion.Licensing;

	/// <summary>
	/// The barcode label control can be used only at run time. It can display
	/// barcode symbols according to supplied data.
	/// </summary>
	/// <remarks>
	/// The BarcodeLabel control allows displaying barcode symbols at run time.
	/// To fill the control with barcode modules you should specify a text or
	/// numeric code (set it to the <c>Content</c> property) that will be
	/// encoded using the selected barcode symbol format (set it to the
	/// <c>Format</c> property). Optionally you can customize the colors of
	/// the barcode and its background (<c>ForeColor</c> and <c>BackColor</c>
	/// properties).
	/// </remarks>
	[
		DefaultProperty("Content"),
		DefaultBindingProperty("Content")
	]
	public class BarcodeLabel : Control, ISupportInitialize
	{
		#region Construction

		/// <summary>
		/// Sets up a control that paints the whole client area itself and redraws on every resize.
		/// </summary>
		public BarcodeLabel()
		{
			InitializeComponent();

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// Opaque, together with the empty OnPaintBackground, means no background is erased, so
			// OnPaint must clear the area itself.
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		#endregion

		#region Rendering

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			// The clear is required because Opaque suppresses background erasing; without it old
			// pixels from a previous size or barcode would remain visible.
			pe.Graphics.Clear(backColor);
	
			// The barcode is built lazily here because property setters only discard it.
			EnsureBarcode();

			// In auto-size mode modules snap to whole pixels; otherwise they are drawn with
			// fractional coordinates so the symbol can stretch to fill the control.
			GraphicsBarcodeCanvas canvas = new GraphicsBarcodeCanvas
			(
				pe.Graphics, autoSize, foreColor, Font
			);

			if (autoSize)
			{
				barcode.Draw(canvas);
			}
			else
			{
				Graphics g = pe.Graphics;
				// The control size is converted to millimetres because the barcode's stretching
				// Draw overload takes its target area in millimetres.
				barcode.Draw
				(
					canvas,
					PixelToMillimeter(g, Size.Width),
					PixelToMillimeter(g, Size.Height)
				);
			}

			// Drawn last so the notice stays on top of the barcode.
			DrawTrialNotice(pe.Graphics, 0, 0);
		}

		/// <summary>
		/// Converts device pixels to millimetres using the horizontal resolution; for example, 96
		/// px at 96 dpi gives 25.4 mm.
		/// </summary>
		private double PixelToMillimeter(Graphics g, int size)
		{
			return size * 25.4 / g.DpiX;
		}

		protected override void OnPaintBackground(PaintEventArgs pe)
		{
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// Linear symbols reserve the font's height under the bars, so the barcode is rebuilt
			// and measured again.
			barcode = null;
			Invalidate();
			UpdateSize();
		}
		
		#endregion

		#region Implementation

		/// <summary>
		/// Builds the barcode only when none is cached. Any exception from the constructor, such as
		/// content the chosen format cannot encode, leaves a NullBarcode, which draws and measures
		/// nothing.
		/// </summary>
		void EnsureBarcode()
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
						// Linear symbols reserve extra height equal to the font height in pixels,
						// for the text drawn under the bars.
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
		/// Converts the font size from its own unit to device pixels; for example, a 12 pt font at
		/// 96 dpi gives 16 px.
		/// </summary>
		private double GetFontHeight()
		{
			Graphics g = this.CreateGraphics();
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
			g.Dispose();

			return pts[1].Y - pts[0].Y;
		}

		/// <summary>
		/// Does nothing during BeginInit/EndInit, so a batch of property changes resizes the
		/// control only once, in EndInit.
		/// </summary>
		void UpdateSize()
		{
			if (isInitializing)
				return;

			EnsureBarcode();

			// With a NullBarcode there is nothing to measure, so the control keeps its previous
			// size.
			if (barcode is NullBarcode)
				return;

			if (autoSize)
			{
				// Measured with pixel-snapped coordinates, matching how OnPaint draws in auto-size
				// mode.
				Size desiredSize = GetNominalSize();
				Width = desiredSize.Width;
				Height = desiredSize.Height;
			}
		}

		private Size GetNominalSize()
		{
			Graphics g = CreateGraphics();
			GraphicsBarcodeCanvas canvas = new GraphicsBarcodeCanvas
			(
				g, true, foreColor, Font
			);

			barcode.Measure(canvas);
			g.Dispose();

			return new Size
			(
				(int)Math.Round(barcode.DesiredWidth),
				(int)Math.Round(barcode.DesiredHeight)
			);
		}

		#endregion

		#region ISupportInitialize Members

		public void BeginInit()
		{
			isInitializing = true;
		}

		public void EndInit()
		{
			isInitializing = false;
			UpdateSize();
		}

		#endregion

		#region Public Properties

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
				// Unchanged values return early, so the barcode is not rebuilt and the control is
				// not repainted.
				if (data == value)
					return;

				data = value;
				// The barcode is discarded before UpdateSize, so UpdateSize rebuilds and measures
				// it from the new content.
				barcode = null;
				Invalidate();

				UpdateSize();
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
				Invalidate();

				UpdateSize();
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
				Invalidate();

				UpdateSize();
			}
		}

		/// <summary>
		/// The color of the barcode modules.
		/// </summary>
		[
			DefaultValue(typeof(Color), "Black"),
			Description("Specifies the color of the barcode modules.")
		]
		public override Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				foreColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The background color of the barcode.
		/// </summary>
		[
			DefaultValue(typeof(Color), "White"),
			Description("Specifies the background color.")
		]
		public override Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether the control adjusts automatically the
		/// barcode image size according to its <c>Content</c>.
		/// </summary>
		[
			DefaultValue(true),
			Browsable(true),
			Description("Indicates whether the control is automatically resized to display its entire contents."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public override bool AutoSize
		{
			get 
			{
				return autoSize; 
			}
			set
			{
				if (autoSize != value)
				{
					autoSize = value;
					Invalidate();
					UpdateSize();
				}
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
		/// label to notify the end user its a trial version. This trial
		/// notice also appears if you enter an invalid license key.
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
				// The key is registered with the shared license manager, so it can affect the
				// trial check of every component that uses that manager.
				MindFusion.Licensing.LicenseManager.AddLicense(value);
			}
		}
		#endregion

		#region Licensing

		private static bool IsLicensed
		{
			get
			{
				// Throws if the assembly has no ReleaseDateAttribute, because element 0 is read
				// directly.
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
				return ResourceStrings.GetString(23343);
			}
		}

		private void DrawTrialNotice(Graphics g, int x, int y)
		{
			// Only a valid result is cached; while unlicensed, the license is checked again on
			// every paint.
			if (!alerted)
				alerted = IsLicensed;

			if (!alerted)
			{
				TimeSpan spent = DateTime.Now - started;
				if (spent.TotalSeconds > 0)
				{
					// The white box is one pixel larger on each side than the measured text, so
					// the notice stays readable over dark modules.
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
		}

		#endregion

		#region Fields

		string data = "";
		BarcodeFormat format = BarcodeFormat.QR;
		CorrectionLevel qrCorrectionLevel = CorrectionLevel.M;
		Color foreColor = Color.Black;
		Color backColor = Color.White;
		bool autoSize = true;
		string licenseKey;
		DateTime started = DateTime.Now;
		bool alerted;
		Barcode barcode;
		bool isInitializing;
		IContainer components;

		#endregion

		#region Designer support routines

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
	}
}
