/*
 * Pairs a decoded bitmap with its encoded forms: a PNG encoding and an "original" encoding. When
 * no original is given, the PNG stands in for it. CreatePngMapSource builds both from a single
 * bitmap.
 */
using System.Windows.Media.Imaging;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Data
{
    public sealed class MapSource
    {
        private readonly BitmapSource m_Image;
        private readonly MapImageSource m_Png;
        private readonly MapImageSource m_Orig;

        public static readonly MapSource Default = new MapSource();

        public BitmapSource Image => m_Image;
        public MapImageSource Png => m_Png;
        public MapImageSource Orig => m_Orig;

        /// <summary>
        /// Backs Default. Image is null here, unlike in every instance made by the public
        /// constructor, so callers reading Image must handle null.
        /// </summary>
        private MapSource()
        {
            m_Image = null;
            m_Png = MapImageSource.Default;
            m_Orig = MapImageSource.Default;
        }

        public MapSource(BitmapSource image, MapImageSource png, MapImageSource orig = null)
        {
            if (image == null)
                throw new ParameterException(nameof(image), image);

            if (png == null)
                throw new ParameterException(nameof(png), png);

            m_Image = image;
            m_Png = png;
            // When orig is omitted or null, Orig refers to the same object as Png.
            m_Orig = orig ?? png;
        }

        public static MapSource CreatePngMapSource(BitmapSource image, IDebug debug = null)
        {
            if (image == null)
                throw new ParameterException(nameof(image), image);

            // The bitmap is encoded once, and that one encoding serves as both Png and Orig.
            return new MapSource(image, MapImageSource.CreatePngMapImageSource(image, debug));
        }
    }
}
