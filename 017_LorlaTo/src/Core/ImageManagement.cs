using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LorlaTo.Core.Exceptions;
using LorlaTo.Root;
namespace LorlaTo.Core
{
    /// <summary>
    /// The class contains helper methods for managing images.
    /// </summary>
    public static class ImageManagement
    {
        /// <summary>
        /// Creates a new image with the specified size and resolution filled with the color specified.
        /// </summary>
        /// <param name="width">The required width of the image.</param>
        /// <param name="height">The required height of the image.</param>
        /// <param name="color">The color filled the image.</param>
        /// <returns>
        /// A generated image.
        /// </returns>
        /// <exception cref="ParameterException">
        /// The <param name="width"></param> or the <param name="height"></param> less than or equal to zero.
        /// </exception>
        /// <exception cref="RuntimeException">
        /// Another internal error has occurred attempting to execute this operation.
        /// </exception>
        /// <remarks>
        /// This method is unsafe. Guarantee that all parameters are valid before using it.
        /// </remarks>
        public static BitmapSource CreateImage(int width, int height, Color color)
        {
            // Zero or negative sizes are rejected here, before BitmapSource.Create would fail with
            // a less specific error.
            if (width <= 0)
                throw new ParameterException(nameof(width), width);
            if (height <= 0)
                throw new ParameterException(nameof(height), height);
            BitmapSource result;
            try
            {
                // create image of required format
                PixelFormat format = PixelFormats.Bgra32;
                // Stride is the byte length of one row, rounded up to whole bytes. Bgra32 has 32
                // bits per pixel, so a width of 10 gives (320 + 7) / 8 = 40 bytes; with 4 bytes
                // per pixel there is never any row padding.
                int stride = (width * format.BitsPerPixel + 7) / 8;
                // create and fill image data
                byte[] data = new byte[stride * height];
                // Bytes are written in B, G, R, A order because that is the memory layout of
                // Bgra32. The index modulo 4 picks the channel, which works only because the
                // stride is a multiple of 4, so every row starts on a pixel boundary. The final
                // arm can never be reached.
                for (var i = 0; i < data.Length; i++)
                    data[i] = (i % 4) switch
                    {
                        0 => color.B,
                        1 => color.G,
                        2 => color.R,
                        3 => color.A,
                        _ => 255
                    };
                // The image is created at 96 DPI, so one device-independent unit equals one pixel
                // and the image's logical size matches its pixel size.
                result = BitmapSource.Create(width, height, 96, 96, format, null, data, stride);
                // Freezing makes the bitmap read-only, so it can be used from threads other than
                // the one that created it.
                result.Freeze();
            }
            catch (Exception ex)     // for safety
            {
                // Every failure, including out-of-memory for a very large width or height, is
                // wrapped so callers only ever see RuntimeException from this method.
                throw new RuntimeException(ex);
            }
            return result;
        }
        /// <summary>
        /// Resizes the specified image proportionally to fit it inside or outside the specified area.
        /// </summary>
        /// <param name="source">The image that should be resized.</param>
        /// <param name="width">Changed width of the source image.</param>
        /// <param name="height">Changed height of the source image.</param>
        /// <param name="inside">Indicates whether the image should fit inside the specified area, or completely fill it.</param>
        /// <returns>
        /// The copy of the <param name="source"></param> image with the desired size.
        /// </returns>
        /// <exception cref="ParameterException">
        /// The <param name="source"></param> is null;
        /// <para>-or-</para>
        /// The <param name="width"></param> or the <param name="height"></param> less than or equal to zero.
        /// </exception>
        /// <exception cref="RuntimeException">
        /// Another internal error has occurred attempting to execute this operation.
        /// </exception>
        /// <remarks>
        /// This method is unsafe. Guarantee that all parameters are valid before using it.
        /// </remarks>
        public static BitmapSource FitImage(BitmapSource source, int width, int height, bool inside = true)
        {
            if (source == null)
                throw new ParameterException(nameof(source), source);
            if (width <= 0)
                throw new ParameterException(nameof(width), width);
            if (height <= 0)
                throw new ParameterException(nameof(height), height);

            double scale;
            // Scale factors are worked out per axis in floating point so integer division cannot
            // truncate them to zero.
            double scaleX = width / (double)source.PixelWidth;
            double scaleY = height / (double)source.PixelHeight;
            // Inside keeps the whole image within the area by taking the smaller factor. Outside
            // covers the whole area by taking the larger factor, so one side may overflow. For
            // example, a 200x100 source fitted to 100x100 scales by 0.5 inside (giving 100x50) and
            // by 1.0 outside (giving 200x100).
            if (inside)
                scale = Math.Min(scaleX, scaleY);
            else
                scale = Math.Max(scaleX, scaleY);

            // Truncating to int can give 0 for a very thin image, and ResizeImage then rejects it
            // with a ParameterException instead of returning an empty bitmap.
            return ResizeImage(source, (int)(scale * source.PixelWidth), (int)(scale * source.PixelHeight));
        }
        /// <summary>
        /// Resizes the specified image.
        /// </summary>
        /// <param name="source">The image that should be resized.</param>
        /// <param name="width">Changed width of the source image.</param>
        /// <param name="height">Changed height of the source image.</param>
        /// <returns>
        /// The copy of the <paramref name="source"></paramref> image with the desired size.
        /// </returns>
        /// <exception cref="ParameterException">
        /// The <paramref name="source"></paramref> is null;
        /// <para>-or-</para>
        /// The <paramref name="width"></paramref> or the <paramref name="height"></paramref> is less than or equal to zero.
        /// </exception>
        /// <exception cref="RuntimeException">
        /// Another internal error has occurred attempting to execute this operation.
        /// </exception>
        /// <remarks>
        /// This method is unsafe. Guarantee that all parameters are valid before using it.
        /// </remarks>
        public static BitmapSource ResizeImage(BitmapSource source, int width, int height)
        {
            if (source == null)
                throw new ParameterException(nameof(source), source);
            if (width <= 0)
                throw new ParameterException(nameof(width), width);
            if (height <= 0)
                throw new ParameterException(nameof(height), height);
            RenderTargetBitmap result;
            try
            {
                // draw the resized image using visual
                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext drawingContext = drawingVisual.RenderOpen();
                // The rectangle is given in device-independent units and the target below is 96
                // DPI, so width and height are pixel sizes. The source's own DPI is ignored
                // because it is stretched to fill the rectangle.
                drawingContext.DrawImage(source, new Rect(0, 0, width, height));
                // The drawing context has to be closed before rendering; until then the visual's
                // content is not committed.
                drawingContext.Close();
                // create resulted image
                result = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
                result.Render(drawingVisual);
                result.Freeze();
            }
            catch (Exception ex)    // for safety
            {
                throw new RuntimeException(ex);
            }
            return result;
        }
        /// <summary>
        /// Draws the specified visual element on the specified image.
        /// </summary>
        /// <param name="source">The image on which the element will be drawn.</param>
        /// <param name="element">The element that should be drawn on the image.</param>
        /// <returns>
        /// A copy of the <paramref name="source"></paramref> image with the drawn <paramref name="element"></paramref>.
        /// </returns>
        /// <exception cref="ParameterException">
        /// The <paramref name="source"></paramref> or <paramref name="element"></paramref> or is null.
        /// </exception>
        /// <exception cref="RuntimeException">
        /// Another internal error has occurred attempting to execute this operation.
        /// </exception>
        /// <remarks>
        /// This method is unsafe. Guarantee that all parameters are valid before using it.
        /// </remarks>
        public static BitmapSource DrawOnImage(BitmapSource source, Visual element)
        {
            if (source == null)
                throw new ParameterException(nameof(source), source);
            if (element == null)
                throw new ParameterException(nameof(element), element);
            RenderTargetBitmap result;
            try
            {
                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext drawingContext = drawingVisual.RenderOpen();
                // The source is drawn at its pixel size, not its DIP size, so an image whose DPI
                // is not 96 still fills the 96 DPI target exactly.
                drawingContext.DrawImage(source, new Rect(0, 0, source.PixelWidth, source.PixelHeight));
                drawingContext.Close();
                result = new RenderTargetBitmap(source.PixelWidth, source.PixelHeight, 96, 96, PixelFormats.Default);
                // The image is rendered first and the element second, so the element appears on
                // top. Reversing the order would hide the element behind the image.
                result.Render(drawingVisual);
                // The element is rendered at its own position in the target's coordinate space.
                // Any part of it outside the source bounds is clipped.
                result.Render(element);
                result.Freeze();
            }
            catch (Exception ex)     // for safety
            {
                throw new RuntimeException(ex);
            }
            return result;
        }

        /// <summary>
        /// Tries to open image from the specified file.
        /// </summary>
        /// <param name="filepath">The path the file to be open.</param>
        /// <param name="source">The opened image.</param>
        /// <returns>
        /// True if the <param name="source"></param> image was opened;
        /// otherwise false.
        /// </returns>
        /// <exception cref="ParameterException">
        /// The <param name="filepath"></param> is null.
        /// </exception>
        /// <exception cref="RuntimeException">
        /// Another internal error has occurred attempting to execute this operation.
        /// </exception>
        /// <remarks>
        /// This method is unsafe. Guarantee that all parameters are valid before using it.
        /// </remarks>
        public static bool OpenImage(string filepath, out BitmapSource source)
        {
            if (filepath == null)
                throw new ParameterException(nameof(filepath), filepath);
            bool result;
            try
            {
                using FileStream stream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read);
                // Any decode failure, including RuntimeException from DecodeImage, is caught below
                // and turned into a false return. Only a null path throws.
                DecodeImage(stream, out source);
                result = true;
            }
            catch (Exception ex)
            {
                Debug.Log(ImportanceType.Error, ex);
                // The out parameter must be assigned on every path, so a failed open always yields
                // null alongside false.
                source = null;
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Tries to read image from the specified stream.
        /// </summary>
        /// <param name="stream">The stream from which the image should be read.</param>
        /// <param name="source">The read image.</param>
        /// <returns>
        /// True if the <param name="source"></param> image was read;
        /// otherwise false.
        /// </returns>
        /// <exception cref="ParameterException">
        /// The <param name="stream"></param> is null or does not support reading.
        /// </exception>
        /// <exception cref="RuntimeException">
        /// Another internal error has occurred attempting to execute this operation.
        /// </exception>
        /// <remarks>
        /// This method is unsafe. Guarantee that all parameters are valid before using it.
        /// </remarks>
        public static bool ReadImage(Stream stream, out BitmapSource source)
        {
            // The stream is not closed here; the caller owns it. Decoding starts at the stream's
            // current position.
            if (stream == null || !stream.CanRead)
                throw new ParameterException(nameof(stream), stream);
            try
            {
                DecodeImage(stream, out source);
                return true;
            }
            catch (Exception ex)
            {
                Debug.Log(ImportanceType.Error, ex);
                source = null;
                return false;
            }
        }
        /// <summary>
        /// Converts image data from the byte array to the data of required format.
        /// </summary>
        /// <param name="bytes">The image in the byte array.</param>
        /// <exception cref="ParameterException">
        /// The <param name="bytes"></param> is null.
        /// </exception>
        /// <exception cref="RuntimeException">
        /// Another internal error has occurred attempting to execute this operation.
        /// </exception>
        /// <remarks>
        /// This method is unsafe. Guarantee that all parameters are valid before using it.
        /// </remarks>
        public static BitmapSource Convert(byte[] bytes)
        {
            if (bytes == null)
                throw new ParameterException(nameof(bytes), bytes);
            BitmapSource result;
            try
            {
                using MemoryStream stream = new MemoryStream(bytes, false);
                DecodeImage(stream, out result);
            }
            catch (RuntimeException)    // already converted
            {
                throw;
            }
            catch (Exception ex)     // for safety
            {
                throw new RuntimeException(ex);
            }
            return result;
        }
        private static void DecodeImage(Stream stream, out BitmapSource source)
        {
            try
            {
                // OnLoad decodes all pixels before this method returns. Without it, the caller's
                // using block could dispose the stream while the image still needs it for lazy
                // decoding.
                BitmapDecoder decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                // Only the first frame is kept, so multi-frame formats such as GIF or TIFF lose
                // their other frames. A decoder with no frames throws here, and that is wrapped
                // below.
                source = decoder.Frames[0];
                source.Freeze();
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }
        }

        /// <summary>
        /// Tries to save the specified image to the specified file.
        /// </summary>
        /// <param name="source">The image that should be saved.</param>
        /// <param name="filepath">The path to the file to which the image should be saved.</param>
        /// <param name="format">The format of the image to be saved.</param>
        /// <returns>
        /// True if the <param name="source"></param> image was saved;
        /// otherwise false.
        /// </returns>
        /// <exception cref="ParameterException">
        /// The <param name="source"></param> or <param name="filepath"></param> is null;
        /// <para>-or-</para>
        /// The <param name="format"></param> is not supported.
        /// </exception>
        /// <exception cref="RuntimeException">
        /// Another internal error has occurred attempting to execute this operation.
        /// </exception>
        /// <remarks>
        /// This method is unsafe. Guarantee that all parameters are valid before using it.
        /// </remarks>
        public static bool SaveImage(BitmapSource source, string filepath, ImageFormat format = ImageFormat.Png)
        {
            if (source == null)
                throw new ParameterException(nameof(source), source);
            if (filepath == null)
                throw new ParameterException(nameof(filepath), filepath);
            // Enum.IsDefined rejects casted integers outside the enum. Unknown is excluded because
            // no encoder exists for it.
            if (!Enum.IsDefined(typeof(ImageFormat), format) || format == ImageFormat.Unknown)
                throw new ParameterException(nameof(format), format);

            bool result;
            try
            {
                using FileStream stream = new FileStream(filepath, FileMode.Create, FileAccess.Write, FileShare.None);
                EncodeImage(source, stream, format);
                result = true;
            }
            catch (Exception ex)
            {
                Debug.Log(ImportanceType.Error, ex);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Tries to write the specified image to the specified stream.
        /// </summary>
        /// <param name="source">The image that should be written.</param>
        /// <param name="stream">The stream to which the image should be written.</param>
        /// <param name="format">The format of the image to be written.</param>
        /// <returns>
        /// True if the <param name="source"></param> image was written;
        /// otherwise false.
        /// </returns>
        /// <exception cref="ParameterException">
        /// The <param name="source"></param> or <param name="stream"></param> is null or does not support writing;
        /// <para>-or-</para>
        /// The <param name="format"></param> is not supported.
        /// </exception>
        /// <exception cref="RuntimeException">
        /// Another internal error has occurred attempting to execute this operation.
        /// </exception>
        /// <remarks>
        /// This method is unsafe. Guarantee that all parameters are valid before using it.
        /// </remarks>
        public static bool WriteImage(BitmapSource source, Stream stream, ImageFormat format = ImageFormat.Png)
        {
            if (source == null)
                throw new ParameterException(nameof(source), source);
            if (stream == null || !stream.CanWrite)
                throw new ParameterException(nameof(stream), stream);
            if (!Enum.IsDefined(typeof(ImageFormat), format) || format == ImageFormat.Unknown)
                throw new ParameterException(nameof(format), format);
            try
            {
                EncodeImage(source, stream, format);
                return true;
            }
            catch (Exception ex)
            {
                Debug.Log(ImportanceType.Error, ex);
                return false;
            }
        }
        /// <summary>
        /// Converts image data to the byte array.
        /// </summary>
        /// <param name="source">The image that should be converted.</param>
        /// <param name="format">The format of the image to be converted.</param>
        /// <returns>
        /// The <paramref name="source"></paramref> image in the byte array.
        /// </returns>
        /// <exception cref="ParameterException">
        /// The <param name="source"></param> is null;
        /// <para>-or-</para>
        /// The <param name="format"></param> is not supported.
        /// </exception>
        /// <exception cref="RuntimeException">
        /// Another internal error has occurred attempting to execute this operation.
        /// </exception>
        /// <remarks>
        /// This method is unsafe. Guarantee that all parameters are valid before using it.
        /// </remarks>
        public static byte[] Convert(BitmapSource source, ImageFormat format = ImageFormat.Png)
        {
            if (source == null)
                throw new ParameterException(nameof(source), source);
            if (!Enum.IsDefined(typeof(ImageFormat), format) || format == ImageFormat.Unknown)
                throw new ParameterException(nameof(format), format);

            byte[] result;
            try
            {
                using MemoryStream stream = new MemoryStream();
                EncodeImage(source, stream, format);
                // ToArray copies only the written length, not the stream's whole internal buffer.
                result = stream.ToArray();
            }
            catch (RuntimeException)    // already converted, just re-throw
            {
                throw;
            }
            catch (Exception ex)     // for safety
            {
                throw new RuntimeException(ex);
            }
            return result;
        }
        private static void EncodeImage(BitmapSource source, Stream stream, ImageFormat format)
        {
            try
            {
                BitmapEncoder encoder = format switch
                {
                    ImageFormat.Bmp => new BmpBitmapEncoder(),
                    ImageFormat.Png => new PngBitmapEncoder(),
                    ImageFormat.Jpeg => new JpegBitmapEncoder(),
                    ImageFormat.Tiff => new TiffBitmapEncoder(),
                    ImageFormat.Gif => new GifBitmapEncoder(),
                    _ => throw new ParameterException(nameof(format), format),
                };
                // Wrapping the source in a BitmapFrame is needed because encoders accept only
                // frames. One frame is added, so the output always holds a single image.
                encoder.Frames.Add(BitmapFrame.Create(source));
                encoder.Save(stream);
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }
        }

        /// <summary>
        /// Formats of the image to be saved or loaded.
        /// </summary>
        public enum ImageFormat
        {
            /// <summary>
            /// Unknown is the zero default, so an uninitialized ImageFormat value is always refused
            /// by the save and convert methods.
            /// </summary>
            Unknown,
            Bmp,
            Png,
            Jpeg,
            Tiff,
            Gif,
        }
    }
}
