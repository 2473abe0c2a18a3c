/*
 * Produces a resized and optionally faded copy of an image. The factor-based overload turns a
 * scale factor into a frame size and delegates to the frame-based overload. That overload fits or
 * covers the frame, centres the result and, for opacity below 1, blends the image over white.
 * Either overload may return the input instance itself.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace FloorplanDesigner
{
    public static class ImageUtilities
    {
        /// <summary>
        /// Returns inputImage itself when both factors are 1.0. Otherwise the frame is the scaled
        /// size, with no cropping and with upsizing allowed. For example, 0.5 on a 200x100 image
        /// gives a 100x50 frame.
        /// </summary>
        public static Image ResizeImage(Image inputImage, float resizeFactor, float opacityFactor)
        {
            return resizeFactor == 1.0 && opacityFactor == 1.0 ? inputImage : ResizeImage(inputImage, (int)(resizeFactor * inputImage.Width),
                (int)(resizeFactor * inputImage.Height), false, true, opacityFactor);
        }

        public static Image ResizeImage(Image inputImage, int frameWidth, int frameHeight, bool cropOk, bool upsizeOk, float opacityFactor)
        {
            // Same size and full opacity return the original object rather than a copy.
            if (inputImage.Width == frameWidth && inputImage.Height == frameHeight && opacityFactor == 1.0) return inputImage;

            // The 24-bit format has no alpha channel, so transparency is simulated by blending
            // over white below.
            var outputImage = new Bitmap(frameWidth, frameHeight, PixelFormat.Format24bppRgb);

            var graphics = Graphics.FromImage(outputImage);
            graphics.CompositingMode = CompositingMode.SourceOver;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            var scaleX = (float)frameWidth / inputImage.Width;
            var scaleY = (float)frameHeight / inputImage.Height;

            float scale;
            if (cropOk)
            {
                // The larger ratio fills the whole frame and lets the overflow be cut off, with
                // negative offsets. The smaller ratio fits the whole image inside the frame.
                scale = System.Math.Max(scaleX, scaleY);
            }
            else
            {
                scale = System.Math.Min(scaleX, scaleY);
            }

            if (!upsizeOk)
            {
                scale = System.Math.Min(scale, 1);
            }

            var scaledWidth = (int)(inputImage.Width * scale);
            var scaledHeight = (int)(inputImage.Height * scale);

            // Centres the scaled image. With a 100x50 frame and an 80x50 image, x is 10 and y is
            // 0.
            var x = (frameWidth - scaledWidth) / 2;
            var y = (frameHeight - scaledHeight) / 2;

            if (opacityFactor == 1.0)
            {
                graphics.DrawImage(inputImage, x, y, scaledWidth, scaledHeight);
            }
            else
            {
                graphics.FillRectangle(Brushes.White, x, y, scaledWidth, scaledHeight);
                // Matrix33 scales the alpha channel, so the image is drawn partly transparent over
                // the white fill.
                var matrix = new ColorMatrix { Matrix33 = opacityFactor };
                using (var imageAttributes = new ImageAttributes())
                {
                    imageAttributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    graphics.DrawImage(inputImage, new Rectangle(x, y, scaledWidth, scaledHeight),
                        0, 0, inputImage.Width, inputImage.Height, GraphicsUnit.Pixel, imageAttributes);
                }
            }

            graphics.Dispose();

            return outputImage;
        }
    }
}
