namespace LorlaTo.Core
{
    using System;
    using System.IO;
    using System.Windows.Media.Imaging;
    using BaseFramework.Diagnostics;
    using PDFiumSharp;
    using PDFiumSharp.Enums;

    /// <summary>
    /// Helper for PDF files.
    /// </summary>
    public static class PdfHelper
    {
        /// <summary>
        /// Imports the first page of the specified file as an image.
        /// </summary>
        /// <param name="filepath">Path to a file in the PDF format.</param>
        /// <param name="debug">Optional debug, information, warning and error output.</param>
        /// <returns>Instance of type <see cref="BitmapSource"/>.</returns>
        public static BitmapSource ImportFirstPageAsImage(string filepath, IDebug? debug = null)
        {
            PdfDocument? document = null;
            PdfPage? page;
            BitmapSource? result = null;

            try
            {
                document = new PdfDocument(File.ReadAllBytes(filepath));
                // A document with no pages leaves the result null.
                if (0 < document.Pages.Count)
                {
                    page = document.Pages[0];

                    // Pages are rendered at four times their size unless the longer side would
                    // then pass the limit.
                    var renderingF = 4.0;
                    var renderingMaxSideLength = 1200.0;
                    if (renderingMaxSideLength < page.Width || renderingMaxSideLength < page.Height)
                    {
                        // The scale is reduced so the longer side is at most 1200 units: for a
                        // page of 2400 by 1200 the factor becomes 4 / 2 = 2.
                        renderingF = renderingF / Math.Max(page.Width / renderingMaxSideLength, page.Height / renderingMaxSideLength);
                    }

                    using var renderingBitmap = new PDFiumBitmap((int)(renderingF * page.Width), (int)(renderingF * page.Height), true);
                    page.Render(renderingBitmap, PageOrientations.Normal, RenderingFlags.None);
                    using (var stream = new MemoryStream())
                    {
                        renderingBitmap.Save(stream, 72.0, 72.0);
                        result = ImageManagement.GetImage(stream.ToArray(), debug);
                    }
                }

                // Close is skipped when an exception is thrown, and any error yields null rather
                // than an exception.
                document.Close();
            }
            catch (Exception exception)
            {
                debug?.Log(ImportanceType.Error, exception, "An error occurred while importing PDF page as image.");
            }

            return result;
        }
    }
}
