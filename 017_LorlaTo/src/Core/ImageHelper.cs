/*
 * Exposes image loading and saving through IImageHelper with images typed as plain objects, while
 * ImageManagement does the work on WPF BitmapSource values; both methods reject a null path with
 * ParameterException before delegating.
 */
using LorlaTo.Core.Data.Cards;
using LorlaTo.Core.Exceptions;
using System;
using System.Windows.Media.Imaging;

namespace LorlaTo.Core
{
    public class ImageHelper : IImageHelper
    {
        public ImageHelper() : base()
        {
        }
        public bool TryOpenImage(string filepath, out object image)
        {
            if (filepath == null) throw new ParameterException(nameof(filepath), filepath);
            bool result = ImageManagement.OpenImage(filepath, out BitmapSource castedImage);
            image = castedImage;
            return result;
        }
        public void SaveImage(string filepath, object image, ImageFormatType format = ImageFormatType.JPEG)
        {
            if (filepath == null) throw new ParameterException(nameof(filepath), filepath);
            if (image == null) throw new ParameterException(nameof(image), image);
            // Rejects values outside the enum as well as the NonDefined member, so only a concrete
            // format reaches the save call.
            if (!Enum.IsDefined(typeof(ImageFormatType), format) || format == ImageFormatType.NonDefined) throw new ParameterException(nameof(format), format);
            ImageManagement.SaveImage(image as BitmapSource, filepath, format);
        }
    }
}
