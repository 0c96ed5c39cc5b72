using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render {

    /// <summary>
    /// One bitmap of an <see cref="ImageSet"/>, which it owns; WPF draws it through a frozen image
    /// source made on first use.
    /// </summary>
    public sealed class ImageSetElement : IDisposable {
        #region Fields
        private readonly Bitmap m_Image;
        private ImageSource m_ImageSource;
        #endregion

        public ImageSetElement(Bitmap image) {
            if (image == null)
                throw new ParameterException(nameof(image), image);

            m_Image = image;
            m_ImageSource = null;
        }

        public ImageSource GetImageSource() {
            if (m_ImageSource == null) {
                // 32bpp ARGB lies in memory as BGRA, which WPF takes as it is.
                BitmapData data = m_Image.LockBits(new Rectangle(0, 0, m_Image.Width, m_Image.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                try {
                    var source = BitmapSource.Create(data.Width, data.Height, m_Image.HorizontalResolution, m_Image.VerticalResolution,
                        PixelFormats.Bgra32, null, data.Scan0, data.Stride * data.Height, data.Stride);
                    source.Freeze();
                    m_ImageSource = source;
                }
                finally {
                    m_Image.UnlockBits(data);
                }
            }
            return m_ImageSource;
        }

        public void Dispose() => m_Image.Dispose();
    }
}
