using LorlaTo.Properties;

namespace LorlaTo.Models.Reports.Data
{
    /// <summary>
    /// Raw image bytes together with the display size, stored as given without checks.
    /// </summary>
    public class ImageData
    {
        private readonly byte[] m_Bytes;
        private readonly double m_Width;
        private readonly double m_Height;



        public byte[] Bytes
        {
            get => m_Bytes;
        }

        /// <summary>
        /// Gets a width of an image in pixels.
        /// </summary>
        public double Width
        {
            get => m_Width;
        }

        /// <summary>
        /// Gets a height of an image in pixels.
        /// </summary>
        public double Height
        {
            get => m_Height;
        }



        public ImageData(byte[] bytes, double width, double height)
        {
            m_Bytes = bytes;
            m_Width = width;
            m_Height = height;
        }
    }
}
