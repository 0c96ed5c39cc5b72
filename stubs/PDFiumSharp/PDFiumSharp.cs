// Stand-in for PDFiumSharp (not served by NuGet): only the members 017's PdfHelper uses, rendering
// through Docnet.Core's PDFium.
using System;
using System.IO;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;
using PDFiumSharp.Enums;

namespace PDFiumSharp.Enums
{
    /// <summary>
    /// Page orientation for rendering; only the upright page is used.
    /// </summary>
    public enum PageOrientations
    {
        Normal = 0
    }

    /// <summary>
    /// PDFium's rendering flags (FPDF_ANNOT etc.); Docnet's RenderFlags have the same values.
    /// </summary>
    [Flags]
    public enum RenderingFlags
    {
        None = 0
    }
}

namespace PDFiumSharp
{
    /// <summary>
    /// A PDF document loaded from memory, read through Docnet.Core (PDFium).
    /// </summary>
    public sealed class PdfDocument
    {
        internal readonly byte[] m_Data;
        private readonly IDocReader m_Reader;

        public PdfDocument(byte[] data)
        {
            m_Data = data;
            // Read at 100 pixels per point so the page sizes, which Docnet gives in whole pixels,
            // keep two decimals of a point.
            m_Reader = DocLib.Instance.GetDocReader(data, new PageDimensions(100.0));
            Pages = new PdfPageCollection(this, m_Reader);
        }

        public PdfPageCollection Pages { get; }

        public void Close()
        {
            m_Reader.Dispose();
        }
    }

    /// <summary>
    /// The pages of a <see cref="PdfDocument"/>.
    /// </summary>
    public sealed class PdfPageCollection
    {
        private readonly PdfDocument m_Document;
        private readonly IDocReader m_Reader;

        internal PdfPageCollection(PdfDocument document, IDocReader reader)
        {
            m_Document = document;
            m_Reader = reader;
        }

        public int Count => m_Reader.GetPageCount();

        public PdfPage this[int index]
        {
            get
            {
                using (var pageReader = m_Reader.GetPageReader(index))
                {
                    return new PdfPage(m_Document, index, pageReader.GetPageWidth() / 100.0, pageReader.GetPageHeight() / 100.0);
                }
            }
        }
    }

    /// <summary>
    /// One page; its size is in points (1/72 inch).
    /// </summary>
    public sealed class PdfPage
    {
        private readonly PdfDocument m_Document;
        private readonly int m_Index;

        internal PdfPage(PdfDocument document, int index, double width, double height)
        {
            m_Document = document;
            m_Index = index;
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }

        /// <summary>
        /// Draws the page over the whole bitmap, as FPDF_RenderPageBitmap does: Docnet renders it
        /// (BGRA, transparent where nothing is drawn) at the bitmap's scale and it is blended over
        /// the bitmap's pixels.
        /// </summary>
        public void Render(PDFiumBitmap renderTarget, PageOrientations orientation, RenderingFlags flags)
        {
            var scaling = Math.Min(renderTarget.Width / Width, renderTarget.Height / Height);
            using (var reader = DocLib.Instance.GetDocReader(m_Document.m_Data, new PageDimensions(scaling)))
            using (var pageReader = reader.GetPageReader(m_Index))
            {
                var width = Math.Min(pageReader.GetPageWidth(), renderTarget.Width);
                var height = Math.Min(pageReader.GetPageHeight(), renderTarget.Height);
                var source = pageReader.GetImage((RenderFlags)flags);
                var sourceStride = 4 * pageReader.GetPageWidth();
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        var s = y * sourceStride + 4 * x;
                        var t = y * renderTarget.Stride + 4 * x;
                        var alpha = source[s + 3];
                        for (int c = 0; c < 3; c++)
                        {
                            renderTarget.Scan0[t + c] = (byte)((source[s + c] * alpha + renderTarget.Scan0[t + c] * (255 - alpha)) / 255);
                        }

                        renderTarget.Scan0[t + 3] = (byte)(alpha + renderTarget.Scan0[t + 3] * (255 - alpha) / 255);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A 32-bit BGRA bitmap held in memory, filled white when created so the page shows on white.
    /// </summary>
    public sealed class PDFiumBitmap : IDisposable
    {
        public PDFiumBitmap(int width, int height, bool hasAlpha)
        {
            Width = width;
            Height = height;
            Stride = 4 * width;
            Scan0 = new byte[Stride * height];
            for (int i = 0; i < Scan0.Length; i++)
            {
                Scan0[i] = 0xFF;
            }
        }

        public int Width { get; }

        public int Height { get; }

        internal int Stride { get; }

        internal byte[] Scan0 { get; }

        /// <summary>
        /// Writes the bitmap as a 32-bit BMP file (top-down rows), its resolution given in DPI.
        /// </summary>
        public void Save(Stream stream, double dpiX, double dpiY)
        {
            const int headerSize = 14 + 40;
            var writer = new BinaryWriter(stream);
            writer.Write((byte)'B');
            writer.Write((byte)'M');
            writer.Write(headerSize + Scan0.Length);
            writer.Write(0);
            writer.Write(headerSize);
            writer.Write(40);
            writer.Write(Width);
            writer.Write(-Height);
            writer.Write((short)1);
            writer.Write((short)32);
            writer.Write(0);
            writer.Write(Scan0.Length);
            writer.Write((int)Math.Round(dpiX / 0.0254));
            writer.Write((int)Math.Round(dpiY / 0.0254));
            writer.Write(0);
            writer.Write(0);
            writer.Write(Scan0);
            writer.Flush();
        }

        /// <summary>
        /// The pixels are managed memory here: nothing is left to free.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
