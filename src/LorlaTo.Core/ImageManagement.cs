/*
 * Creates, decodes, resizes, composites, measures and encodes WPF bitmaps. Apart from CreateImage,
 * which fills a raw BGRA buffer, each method that returns a bitmap ends in Render. Render draws
 * source images into a HighQualityDrawingVisual, rasterizes it into a frozen 96-DPI
 * RenderTargetBitmap and then paints any overlay visuals on top; FitImage, ResizeImage,
 * DrawOnImage and DecodeImage differ only in the size and bounds they pass to it. OpenImage and
 * GetImage wrap DecodeImage and turn failures into null, logging them to an optional IDebug, while
 * SaveImage and GetImageBytes wrap EncodeImage the same way, returning false or null.
 * TryGetPixelSize reads only the leading bytes of a PNG or JPEG header to get its dimensions
 * without decoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseFramework.Exceptions;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core
{
    using Visual = System.Windows.Media.Visual; // the namespace LorlaTo.Visual (the Windows Forms screens) would hide it here
    public static class ImageManagement
    {
        #region Methods

        /// <summary>
        /// Gives callers a DrawingVisual with high-quality bitmap scaling, usable as an overlay for
        /// DrawOnImage or Render.
        /// </summary>
        public static DrawingVisual CreateHighQualityDrawingVisual()
        {
            return new HighQualityDrawingVisual();
        }

        /// <summary>
        /// Builds a solid-colour bitmap by writing the colour into every pixel of a raw Bgra32
        /// buffer; the result is frozen, and any failure during creation is rethrown as
        /// RuntimeException.
        /// </summary>
        public static BitmapSource CreateImage(int width, int height, Color color, double dpiX = 96.0, double dpiY = 96.0)
        {
            if (width <= 0) throw new ParameterException(nameof(width), width);
            if (height <= 0) throw new ParameterException(nameof(height), height);
            if (dpiX <= 0) throw new ParameterException(nameof(dpiX), dpiX);
            if (dpiY <= 0) throw new ParameterException(nameof(dpiY), dpiY);

            try
            {
                var format = PixelFormats.Bgra32;
                // Rounds bits up to whole bytes: Bgra32 has 32 bits, so (32 + 7) / 8 = 4 bytes per
                // pixel.
                var bytesPerPixel = (format.BitsPerPixel + 7) / 8;
                // Rows are packed with no padding; e.g. width 3 gives a stride of 12 and, with
                // height 2, a 24-byte buffer.
                var stride = width * bytesPerPixel;
                var buffer = new byte[stride * height];
                for (int i = 0; i < buffer.Length; i++)
                {
                    // Because each pixel is exactly 4 bytes and rows have no padding, i % 4 lands
                    // on the same channel in every pixel, in Bgra32 memory order: blue, green,
                    // red, alpha.
                    buffer[i] = (i % 4) switch
                    {
                        0 => color.B,
                        1 => color.G,
                        2 => color.R,
                        3 => color.A,
                        _ => 255
                    };
                }

                var image = BitmapSource.Create(width, height, dpiX, dpiY, format, null, buffer, stride);
                // Freezing makes the bitmap immutable so it can be shared across threads, like the
                // frozen results of Render.
                image.Freeze();
                return image;
            }
            catch (Exception e)
            {
                throw new RuntimeException(e);
            }
        }

        /// <summary>
        /// Scales the image uniformly so it fits within width × height when inside is true, or
        /// covers it when false; the returned bitmap has the scaled size, not the requested one.
        /// </summary>
        public static BitmapSource FitImage(BitmapSource image, int width, int height, bool inside = true)
        {
            if (image == null) throw new ParameterException(nameof(image), image);
            if (width <= 0) throw new ParameterException(nameof(width), width);
            if (height <= 0) throw new ParameterException(nameof(height), height);

            var factorX = (double)width / image.PixelWidth;
            var factorY = (double)height / image.PixelHeight;
            // Example: a 400×200 image fitted to 100×100 gives factors 0.25 and 0.5; inside picks
            // 0.25 for 100×50, and outside picks 0.5 for 200×100.
            var factor = inside ? Math.Min(factorX, factorY) : Math.Max(factorX, factorY);

            // The cast truncates, and a very thin image can truncate to 0 here, which makes Render
            // throw ParameterException.
            var newWidth = (int)(factor * image.PixelWidth);
            var newHeight = (int)(factor * image.PixelHeight);

            // The bounds are in device-independent units; since Render draws at 96 DPI they equal
            // the output pixel size, so the image is stretched to fill the whole result.
            return Render(newWidth, newHeight, new[] { (image, (Rect?)new Rect(new Size(newWidth, newHeight))) }, null);
        }

        /// <summary>
        /// Stretches the image to exactly width × height, ignoring its aspect ratio.
        /// </summary>
        public static BitmapSource ResizeImage(BitmapSource image, int width, int height)
        {
            if (image == null) throw new ParameterException(nameof(image), image);
            if (width <= 0) throw new ParameterException(nameof(width), width);
            if (height <= 0) throw new ParameterException(nameof(height), height);
            return Render(width, height, new[] { (image, (Rect?)new Rect(new Size(width, height))) }, null);
        }

        /// <summary>
        /// Copies the image at its pixel size and renders each overlay on top of it in array order;
        /// a null array or any null overlay throws before anything is drawn.
        /// </summary>
        public static BitmapSource DrawOnImage(BitmapSource image, params Visual[] overlays)
        {
            if (image == null) throw new ParameterException(nameof(image), image);
            if (overlays == null || overlays.Any(o => o == null)) throw new ParameterException(nameof(overlays), overlays);
            // Null bounds make Render draw the image at its own pixel size, so the base layer is
            // not scaled.
            return Render(image.PixelWidth, image.PixelHeight, new[] { (image, (Rect?)null) }, overlays);
        }

        /// <summary>
        /// Decodes an image file into a 96-DPI bitmap; every failure, including a null or missing
        /// path, is logged to debug when one is given and turned into null rather than thrown.
        /// </summary>
        public static BitmapSource OpenImage(string filepath, IDebug debug = null)
        {
            try
            {
                // FileShare.Read lets other readers keep the file open, and the stream can be
                // disposed on return because DecodeImage loads all pixel data immediately.
                using (var stream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return DecodeImage(stream);
                }
            }
            catch (Exception exception)
            {
                debug?.Log(ImportanceType.Error, exception, "An error occurred while opening an image from file.");
                return null;
            }
        }

        /// <summary>
        /// Only a null path throws; any other failure gives false and a null source.
        /// </summary>
        public static bool OpenImage(string filepath, out BitmapSource source)
        {
            if (filepath == null) throw new ParameterException(nameof(filepath), filepath);

            // Passing null as debug means failures on this path are not logged.
            source = OpenImage(filepath, null);
            return source != null;
        }

        /// <summary>
        /// Decodes encoded image bytes the same way as OpenImage; only a null array throws, and any
        /// other failure gives null.
        /// </summary>
        public static BitmapSource GetImage(byte[] bytes, IDebug debug = null)
        {
            if (bytes == null) throw new ParameterException(nameof(bytes), bytes);

            try
            {
                // The read-only MemoryStream wraps the caller's array without changing it.
                using (var stream = new MemoryStream(bytes, writable: false))
                {
                    return DecodeImage(stream);
                }
            }
            catch (Exception exception)
            {
                debug?.Log(ImportanceType.Error, exception, "An error occurred while converting an image from bytes.");
                return null;
            }
        }

        /// <summary>
        /// Decodes the first frame of the stream, then redraws it through Render, so the result is
        /// always a frozen 96-DPI RenderTargetBitmap whatever the file's own DPI; exceptions from
        /// decoding reach the caller.
        /// </summary>
        public static BitmapSource DecodeImage(Stream stream)
        {
            if (stream == null) throw new ParameterException(nameof(stream), stream);

            // OnLoad reads the whole image during creation, which lets callers close the stream as
            // soon as this returns; PreservePixelFormat keeps the stored pixel format for the
            // decoded frame.
            var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            BitmapSource image = decoder.Frames[0];
            image.Freeze();

            // Drawing at the frame's pixel size maps one source pixel to one output pixel at 96
            // DPI, so a 72-DPI file keeps its pixel dimensions instead of being rescaled by its
            // DPI.
            return Render(image.PixelWidth, image.PixelHeight, new[] { (image, (Rect?)null) }, null);
        }

        /// <summary>
        /// Attempts to read only the pixel dimensions from an image file header.
        /// No full bitmap decoding is performed.
        /// </summary>
        public static bool TryGetPixelSize(string filepath, out int width, out int height)
        {
            width = 0;
            height = 0;

            // A null, empty or missing path returns false without opening anything, leaving both
            // outs at 0.
            if (string.IsNullOrEmpty(filepath) || !File.Exists(filepath))
            {
                return false;
            }

            try
            {
                using (var stream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return TryGetPixelSize(stream, out width, out height);
                }
            }
            catch (Exception)
            {
                // Any failure while opening or reading leaves both outs at 0.
                width = 0;
                height = 0;
                return false;
            }
        }

        /// <summary>
        /// Attempts to read only the pixel dimensions from an image stream header.
        /// No full bitmap decoding is performed.
        /// </summary>
        public static bool TryGetPixelSize(Stream stream, out int width, out int height)
        {
            width = 0;
            height = 0;

            if (stream == null)
            {
                return false;
            }

            // Only the bytes returned by this single Read of up to 64 KiB, taken from the stream's
            // current position, are examined; the stream position is advanced and not restored.
            var buffer = new byte[64 * 1024];
            var count = stream.Read(buffer, 0, buffer.Length);

            // PNG is tried first; each helper resets the outs to 0 before checking, so a failed
            // PNG check leaves nothing behind for the JPEG one.
            return TryGetPngPixelSize(buffer, count, out width, out height) ||
                   TryGetJpegPixelSize(buffer, count, out width, out height);
        }

        /// <summary>
        /// Checks the eight-byte PNG signature and that the first chunk type, at bytes 12 to 15, is
        /// IHDR, whose data begins with width and height as big-endian 32-bit values at bytes 16
        /// and 20.
        /// </summary>
        private static bool TryGetPngPixelSize(byte[] buffer, int count, out int width, out int height)
        {
            width = 0;
            height = 0;

            // Twenty-four bytes cover the signature, the IHDR length and type, and the width and
            // height fields.
            if (count >= 8 + 4 + 4 + 4 + 4 &&
                buffer[0] == 0x89 && buffer[1] == 0x50 && buffer[2] == 0x4E && buffer[3] == 0x47 &&
                buffer[4] == 0x0D && buffer[5] == 0x0A && buffer[6] == 0x1A && buffer[7] == 0x0A &&
                buffer[12] == 0x49 && buffer[13] == 0x48 && buffer[14] == 0x44 && buffer[15] == 0x52)
            {
                width = ReadUInt32BigEndian(buffer, 16);
                height = ReadUInt32BigEndian(buffer, 20);
                // Values with the top bit set come back negative from ReadUInt32BigEndian, so they
                // fail this check together with zero.
                return width > 0 && height > 0;
            }

            return false;
        }

        /// <summary>
        /// Walks the JPEG marker segments after the start-of-image marker until a start-of-frame
        /// segment gives the size, and gives up at the end of the buffer or on a length that runs
        /// past it.
        /// </summary>
        private static bool TryGetJpegPixelSize(byte[] buffer, int count, out int width, out int height)
        {
            width = 0;
            height = 0;

            // A JPEG must begin with the start-of-image marker FF D8.
            if (count < 2 || buffer[0] != 0xFF || buffer[1] != 0xD8)
            {
                return false;
            }

            var offset = 2;
            // Keeps at least nine bytes ahead of offset, enough to reach a start-of-frame's width
            // field from its FF prefix.
            while (offset + 8 < count)
            {
                // Bytes other than FF are skipped one at a time until the next marker prefix.
                if (buffer[offset] != 0xFF)
                {
                    offset++;
                    continue;
                }

                // Runs of FF are fill bytes before a marker code; the first non-FF byte is the
                // marker.
                while (offset < count && buffer[offset] == 0xFF)
                {
                    offset++;
                }

                if (offset >= count)
                {
                    return false;
                }

                var marker = buffer[offset++];

                // Start-of-image, end-of-image and the restart markers D0 to D7 have no length
                // field, so the scan moves straight on.
                if (marker == 0xD8 || marker == 0xD9 || (marker >= 0xD0 && marker <= 0xD7))
                {
                    continue;
                }

                if (offset + 1 >= count)
                {
                    return false;
                }

                // The big-endian length counts its own two bytes plus the segment data, but not
                // the marker.
                var segmentLength = (buffer[offset] << 8) | buffer[offset + 1];

                // In a start-of-frame segment the two length bytes are followed by one precision
                // byte, then height and width as big-endian 16-bit values; e.g. FF C0 00 11 08 01
                // E0 02 80 gives height 480 and width 640.
                if (IsJpegStartOfFrameMarker(marker) && offset + 6 < count)
                {
                    height = (buffer[offset + 3] << 8) | buffer[offset + 4];
                    width = (buffer[offset + 5] << 8) | buffer[offset + 6];
                    if (width > 0 && height > 0)
                    {
                        return true;
                    }

                    // A frame with a zero dimension does not end the search; the scan resumes from
                    // the length field, looking for the next FF.
                    continue;
                }

                // A length under 2, or one that runs past the bytes read, ends the search with
                // false.
                if (segmentLength < 2 || offset + segmentLength > count)
                {
                    return false;
                }

                // Offset now points just past this segment, where the next marker is expected.
                offset += segmentLength;
            }

            return false;
        }

        /// <summary>
        /// Start-of-frame markers run from C0 to CF except C4, C8 and CC, which the JPEG standard
        /// assigns to other segment types.
        /// </summary>
        private static bool IsJpegStartOfFrameMarker(byte marker)
        {
            return marker == 0xC0 || marker == 0xC1 || marker == 0xC2 || marker == 0xC3 ||
                   marker == 0xC5 || marker == 0xC6 || marker == 0xC7 ||
                   marker == 0xC9 || marker == 0xCA || marker == 0xCB ||
                   marker == 0xCD || marker == 0xCE || marker == 0xCF;
        }

        /// <summary>
        /// Combines four bytes, most significant first; e.g. 00 00 01 E0 gives 480.
        /// </summary>
        private static int ReadUInt32BigEndian(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }

        #region Encoding

        /// <summary>
        /// Extension method that writes the image to a file, creating or overwriting it; argument
        /// errors throw, while I/O and encoding failures are logged to debug when given and return
        /// false.
        /// </summary>
        public static bool SaveImage(this BitmapSource image, string filepath, ImageFormat format, IDebug debug = null)
        {
            if (image == null) throw new ParameterException(nameof(image), image);
            if (filepath == null) throw new ParameterException(nameof(filepath), filepath);
            // Enum.IsDefined rejects cast integers that name no ImageFormat member; Default passes
            // because it has Png's value.
            if (!Enum.IsDefined(typeof(ImageFormat), format)) throw new ParameterException(nameof(format), format);

            try
            {
                using (var stream = new FileStream(filepath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    EncodeImage(image, stream, format);
                    return true;
                }
            }
            catch (Exception exception)
            {
                debug?.Log(ImportanceType.Error, exception, "An error occurred while saving an image to file.");
                return false;
            }
        }

        /// <summary>
        /// Encodes the image into a new byte array; an encoding failure is logged and gives null,
        /// while null or unknown arguments throw.
        /// </summary>
        public static byte[] GetImageBytes(BitmapSource image, ImageFormat format, IDebug debug = null)
        {
            if (image == null) throw new ParameterException(nameof(image), image);
            if (!Enum.IsDefined(typeof(ImageFormat), format)) throw new ParameterException(nameof(format), format);

            try
            {
                using (var stream = new MemoryStream())
                {
                    EncodeImage(image, stream, format);
                    // ToArray copies only the bytes written, not the stream's whole internal
                    // buffer.
                    return stream.ToArray();
                }
            }
            catch (Exception exception)
            {
                debug?.Log(ImportanceType.Error, exception, "An error occurred while converting an image to bytes.");
                return null;
            }
        }

        /// <summary>
        /// Writes the image as a single frame with the chosen WPF encoder at its default settings,
        /// starting at the stream's current position; encoder failures reach the caller.
        /// </summary>
        public static void EncodeImage(BitmapSource image, Stream stream, ImageFormat format)
        {
            if (image == null) throw new ParameterException(nameof(image), image);
            if (stream == null) throw new ParameterException(nameof(stream), stream);
            if (!Enum.IsDefined(typeof(ImageFormat), format)) throw new ParameterException(nameof(format), format);

            BitmapEncoder encoder;
            switch (format)
            {
                case ImageFormat.Bmp:
                    encoder = new BmpBitmapEncoder();
                    break;
                case ImageFormat.Jpeg:
                    encoder = new JpegBitmapEncoder();
                    break;
                case ImageFormat.Gif:
                    encoder = new GifBitmapEncoder();
                    break;
                case ImageFormat.Tiff:
                    encoder = new TiffBitmapEncoder();
                    break;
                // Png and Default share a value, so both reach this branch.
                default:
                    encoder = new PngBitmapEncoder();
                    break;
            }

            // BitmapFrame.Create wraps the source so the encoder can take it as its only frame.
            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Save(stream);
        }

        #endregion

        /// <summary>
        /// Draws the images in sequence order, each at its bounds or at its pixel size when bounds
        /// are null, rasterizes them into a width × height 96-DPI bitmap, then renders each overlay
        /// on top; null sequences and null items are skipped, and the result is frozen.
        /// </summary>
        public static RenderTargetBitmap Render(int width, int height, IEnumerable<(BitmapSource image, Rect? bounds)> images, IEnumerable<Visual> overlays)
        {
            if (width <= 0) throw new ParameterException(nameof(width), width);
            if (height <= 0) throw new ParameterException(nameof(height), height);

            // The high-quality scaling mode matters when an image is drawn into bounds of a
            // different size, as FitImage and ResizeImage do.
            var visual = new HighQualityDrawingVisual();
            var context = visual.RenderOpen();
            if (images != null)
            {
                foreach (var (image, bounds) in images)
                {
                    if (image != null)
                    {
                        // Bounds are in device-independent units, which equal pixels at the fixed
                        // 96 DPI used below; anything outside width × height is cut off.
                        context.DrawImage(image, bounds ?? new Rect(new Size(image.PixelWidth, image.PixelHeight)));
                    }
                }
            }
            // The drawing context must be closed before the visual's content is committed and can
            // be rendered.
            context.Close();

            var result = new RenderTargetBitmap(width, height, 96.0, 96.0, PixelFormats.Default);
            result.Render(visual);

            if (overlays != null)
            {
                foreach (var overlay in overlays)
                {
                    if (overlay != null)
                    {
                        // Each overlay is rendered onto the existing content, so later overlays
                        // paint over earlier ones and over the images.
                        result.Render(overlay);
                    }
                }
            }

            // After freezing, nothing more can be rendered onto the result, and it can be read
            // from other threads.
            result.Freeze();

            return result;
        }

        #endregion

        #region HighQualityDrawingVisual (class)

        /// <summary>
        /// DrawingVisual whose bitmap scaling mode is HighQuality, so images it draws at a
        /// different size are resampled with a high-quality filter.
        /// </summary>
        private sealed class HighQualityDrawingVisual : DrawingVisual
        {
            public HighQualityDrawingVisual()
            {
                VisualBitmapScalingMode = BitmapScalingMode.HighQuality;
            }
        }

        #endregion

        #region ImageFormat (enum)

        /// <summary>
        /// Formats EncodeImage can write; the public methods reject values that name no member.
        /// </summary>
        public enum ImageFormat
        {
            Png, Bmp, Jpeg, Gif, Tiff,
            // What the program's exporters ask for when any format will do.
            Default = Png
        }

        #endregion
    }
}
