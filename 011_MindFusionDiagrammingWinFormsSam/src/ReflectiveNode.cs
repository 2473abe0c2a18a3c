using System;
using System.Drawing;
using System.Drawing.Imaging;

using MindFusion.Drawing;
using MindFusion.Diagramming;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Reflections
{
	class ReflectiveNode : ShapeNode
	{
		private float reflectionDistance;
		private float reflectionOpacity;
		private float reflectionStretch;

		/// Default constructor.
		public ReflectiveNode()
		{
			reflectionDistance = 2f;
			reflectionOpacity = 0.75f;
			reflectionStretch = 1f;
		}

		/// Constructor.
		/// <param name="diagram">The diagram that will host this item.</param>
		public ReflectiveNode(Diagram diagram) : base(diagram)
		{
			reflectionDistance = 2f;
			reflectionOpacity = 0.75f;
			reflectionStretch = 1f;
		}

		/// <summary>
		/// Draws the reflection.
		/// </summary>
		/// <param name="graphics">A grapihcs graphics object.</param>
		/// <param name="options">The render options.</param>
		public override void DrawLocal(MindFusion.Drawing.IGraphics graphics, RenderOptions options)
		{
			// Node and reflection are drawn only on GdiGraphics; any other target gets nothing,
			// not even the plain node.
			if (!(graphics is GdiGraphics))
				return;

			RectangleF localBounds = GetLocalBounds();
			if ((localBounds.Width < 1) || (localBounds.Height < 1))
				return;

			// The size computation below divides by pixel.
			float pixel = Constants.GetPixel(MeasureUnit);
			if (pixel <= float.Epsilon)
				return;

			// Calculate size for the image to draw
			int width = (int)Math.Ceiling((localBounds.Width + 2 * pixel) / pixel);
			int height = (int)Math.Ceiling((localBounds.Height + 2 * pixel) / pixel);

			// The bitmap has one pixel of margin on each side: width 30 with pixel 0.5 gives
			// ceil(31 / 0.5) = 62.
			Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			Graphics gr = Graphics.FromImage(image);
			gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// Draw into the image
			gr.TranslateTransform(pixel, pixel);
			// The offset keeps antialiased edges inside the margin; the DrawImage below subtracts
			// pixel again.
			gr.PageUnit = graphics.PageUnit;
			base.DrawLocal(new GdiGraphics(gr), options);	// call the base class to draw the node
			
			// Finally, draw the image created into the diagram
			graphics.DrawImage(image, localBounds.X - pixel, localBounds.Y - pixel);

			// Draw the reflection
			graphics.TranslateTransform(0, localBounds.Height);
			// These steps mirror later drawing about y = localBounds.Height, so the bitmap lands
			// upside down below the node.
			graphics.ScaleTransform(1, -1);
			graphics.TranslateTransform(0, -localBounds.Height);

			// The upright copy is already drawn, so only the reflection fades.
			AddOpacity(image);

			graphics.DrawImage(image, localBounds.X - pixel, localBounds.Y - pixel - reflectionDistance);

			gr.Dispose();
			image.Dispose();
		}

		/// <summary>
		/// Disables the drawing of the shadow.
		/// </summary>
		/// <param name="graphics">A graphics graphics object.</param>
		/// <param name="options">The render options.</param>
		public override void DrawShadowLocal(MindFusion.Drawing.IGraphics graphics, RenderOptions options)
		{
		}

		/// <summary>
		/// Gets the item's ractangle, including the area occupied by reflection.
		/// </summary>
		/// <param name="includeConnected">Whether the connected links should be included in the drawing rectangle.</param>
		/// <returns>The drawing rectangle.</returns>
		public override RectangleF GetRepaintRect( bool includeConnected )
		{
			RectangleF rect = base.GetRepaintRect(includeConnected);
			// Height 40, stretch 1 and distance 2 give 40 * 2 + 2 = 82.
			rect.Height = rect.Height * (1 + reflectionStretch) + reflectionDistance;
			return rect;
		}


		/// <summary>
		/// Updates the alpha values of the reflection.
		/// </summary>
		/// <param name="image">The bitmap representing the reflection.</param>
		private void AddOpacity(Bitmap image)
		{
			int Width = image.Width;
			int Height = image.Height;
			Rectangle lockBits = new Rectangle(0, 0, Width, Height);
			BitmapData bitmapData = image.LockBits(lockBits, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

			//for 32bit images the stride is the number of bytes in 1 row; for a pixelFormat of 4-bytes-per-pixel this is 4x wide.
			//Stride is >= 4xWidth dependent on padding
			int stride4 = bitmapData.Stride / 4;
			//Destination buffer:
			unsafe
			{
				uint* pxl = (uint*)(void*)bitmapData.Scan0;
				for (int colNdx = 0; colNdx < Width; ++colNdx)
				{
					for (int rowNdx = 0; rowNdx < Height; ++rowNdx)
					{
						uint pixel = pxl[rowNdx * stride4 + colNdx];
						// get alpha channel value as a single byte cast to float
						float alfa = (float)(byte)(pixel >> 24);

						// The factor is ((row - Height * (1 - stretch)) / (Height * stretch))^2,
						// clamped to 0..1. With stretch 1 and Height 100, row 50 keeps 0.25 *
						// 0.75, about 19% of its alpha. Row 0 becomes transparent.
						float endRatio = 1 - reflectionStretch;
						float correction = Sqr(rowNdx, Height * endRatio, Height);
						alfa *= correction * reflectionOpacity;

						// Clamping keeps the byte cast in range when opacity lies outside 0..1.
						if (alfa < 0) alfa = 0;
						if (alfa > 255) alfa = 255;
						// store bitmap back into alpha channel
						pxl[rowNdx * stride4 + colNdx] = (pixel & 0x00FFFFFF) | ((uint)(byte)alfa << 24);
					}
				}
			}
			image.UnlockBits(bitmapData);
		}

		private float Linear(float x, float min, float max)
		{
			// Stretch 0 makes the bounds equal; returning 0 hides the whole reflection.
			if (min == max)
				return 0;

			if (x < min)
				x = min;

			if (x > max)
				x = max;

			return (x - min) / (max - min);
		}

		private float Sqr(float x, float min, float max)
		{
			float linear = Linear(x, min, max);
			return linear * linear;
		}

		/// <summary>
		/// Gets or sets the distance between the node and the beginning of the reflection.
		/// </summary>
		public float ReflectionDistance
		{
			get { return reflectionDistance; }
			set { reflectionDistance = value; }
		}

		/// <summary>
		/// Gets or sets the reflection opacity.
		/// </summary>
		public float ReflectionOpacity
		{
			get { return reflectionOpacity; }
			set { reflectionOpacity = value; }
		}

		/// <summary>
		/// Gets or sets the stretch of the reflection.
		/// </summary>
		public float ReflectionStretch
		{
			get { return reflectionStretch; }
			set { reflectionStretch = value; }
		}
	}
}
