using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BaseFramework.Controls
{
    /// <summary>
    /// A picture together with the size, in device-independent units, at which it is drawn. Icons
    /// are kept as application resources or built from loaded images, and drawn on maps.
    /// </summary>
    public class Icon
    {
        private BitmapSource m_Source;
        private Size m_Size;
        private DpiScale m_ImageDpiScale;
        private BitmapSource m_Image;

        public BitmapSource Source
        {
            get => m_Source;
            set
            {
                m_Source = value;
                m_Image = null;
            }
        }

        public Size Size
        {
            get => m_Size;
            set
            {
                m_Size = value;
                m_Image = null;
            }
        }

        /// <summary>
        /// The picture with as many pixels as Size takes at the given DPI scale, so it is drawn
        /// without further scaling. The Source itself is returned when it already fits or when no
        /// Size is set; the last scaled picture is kept until the scale, Source or Size change.
        /// </summary>
        public BitmapSource GetImageSourceFor(DpiScale dpiScale)
        {
            BitmapSource source = m_Source;
            if (source == null || m_Size.IsEmpty || m_Size.Width <= 0.0 || m_Size.Height <= 0.0)
                return source;

            int width = Math.Max(1, (int)Math.Round(m_Size.Width * dpiScale.DpiScaleX));
            int height = Math.Max(1, (int)Math.Round(m_Size.Height * dpiScale.DpiScaleY));
            if (source.PixelWidth == width && source.PixelHeight == height)
                return source;

            if (m_Image == null || m_ImageDpiScale.DpiScaleX != dpiScale.DpiScaleX || m_ImageDpiScale.DpiScaleY != dpiScale.DpiScaleY)
            {
                TransformedBitmap image = new TransformedBitmap(source,
                    new ScaleTransform((Double)width / source.PixelWidth, (Double)height / source.PixelHeight));
                image.Freeze();
                m_Image = image;
                m_ImageDpiScale = dpiScale;
            }

            return m_Image;
        }
    }
}
