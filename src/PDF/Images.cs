using System.Drawing.Imaging;
using System.IO;

namespace PDF
{
    /// <summary>
    /// iTextSharp 4.1.6 took a System.Drawing image directly; its .NET port reads only encoded
    /// bytes, so the image is encoded in the given format first, as 4.1.6 itself did.
    /// </summary>
    internal static class Images
    {
        public static iTextSharp.text.Image GetInstance(System.Drawing.Image image, ImageFormat format)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, format);
                return iTextSharp.text.Image.GetInstance(stream.ToArray());
            }
        }
    }
}
