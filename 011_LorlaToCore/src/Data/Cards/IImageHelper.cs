/*
 * Declares a contract for opening and saving images as untyped objects, plus the format enum that
 * saves default to.
 */
namespace LorlaTo.Core.Data.Cards
{
    public interface IImageHelper
    {
        bool TryOpenImage(string filepath, out object image);
        void SaveImage(string filepath, object image, ImageFormatType format = ImageFormatType.Png);
    }

    public enum ImageFormatType
    {
        /// <summary>
        /// Being zero, Unknown is what an uninitialized ImageFormatType holds.
        /// </summary>
        Unknown = 0,
        Bmp = 1,
        Png = 2,
        Jpeg = 3,
        Tiff = 4,
        Gif = 5
    }
}
