/*
 * Holds an encoded image as raw bytes together with its file extension. Copies guard the stored
 * buffer on the way in and on the way out, so callers can never change it. CreatePngMapImageSource
 * is the route from a decoded bitmap: it encodes the bitmap to PNG and tags the result with
 * ".png".
 */
using System;
using System.Windows.Media.Imaging;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Data
{
    public sealed class MapImageSource
    {
        public static readonly MapImageSource Default = new MapImageSource();

        private readonly byte[] m_Bytes;
        private readonly string m_Extension;

        /// <summary>
        /// Each read allocates and fills a new array of the full length, so a loop should read this
        /// once and keep the result.
        /// </summary>
        public byte[] Bytes
        {
            get
            {
                var bytes = new byte[m_Bytes.Length];
                m_Bytes.CopyTo(bytes, 0);
                return bytes;
            }
        }

        public string Extension => m_Extension;

        /// <summary>
        /// Backs Default: an empty byte array and an empty extension, not nulls.
        /// </summary>
        private MapImageSource()
        {
            m_Bytes = new byte[0];
            m_Extension = string.Empty;
        }

        public MapImageSource(byte[] bytes, string extension)
        {
            if (bytes == null)
                throw new ParameterException(nameof(bytes), bytes);

            if (extension == null)
                throw new ParameterException(nameof(extension), extension);

            var copy = new byte[bytes.Length];
            bytes.CopyTo(copy, 0);
            m_Bytes = copy;
            m_Extension = extension;
        }

        public static MapImageSource CreatePngMapImageSource(BitmapSource image, IDebug debug = null)
        {
            if (image == null)
                throw new ParameterException(nameof(image), image);

            // The extension carries its leading dot, so it can be appended to a file name
            // directly.
            byte[] pngBytes = ImageManagement.GetImageBytes(image, ImageManagement.ImageFormat.Png, debug);
            return new MapImageSource(pngBytes, ".png");
        }
    }
}
