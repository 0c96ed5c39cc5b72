namespace LorlaTo.Reports.Data
{
    /// <summary>
    /// Represents image data.
    /// </summary>
    public class ImageData
    {
        /// <summary>
        /// Raw image data.
        /// </summary>
        private readonly byte[] m_Bytes;

        /// <summary>
        /// Image width.
        /// </summary>
        private readonly double m_Width;

        /// <summary>
        /// Image height.
        /// </summary>
        private readonly double m_Height;

        #region Properties

        /// <summary>
        /// Raw image data.
        /// </summary>
        public byte[] Bytes => m_Bytes;

        /// <summary>
        /// Image width.
        /// </summary>
        public double Width => m_Width;

        /// <summary>
        /// Image height.
        /// </summary>
        public double Height => m_Height;

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="ImageData"/>.
        /// </summary>
        /// <param name="bytes">
        /// Raw image data.
        /// </param>
        /// <param name="width">
        /// Image width.
        /// </param>
        /// <param name="height">
        /// Image height.
        /// </param>
        public ImageData(byte[] bytes, double width, double height)
        {
            // The array is kept as given, with no null or size checks. Width and height are stored
            // separately and are not read from the bytes.
            m_Bytes = bytes;
            m_Width = width;
            m_Height = height;
        }
    }
}
