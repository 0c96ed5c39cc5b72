/*
 * Loads regular and bold Segoe UI from the system fonts folder once, in the static constructor,
 * and builds the six fixed Font objects the layout code uses. If either font file cannot be read,
 * the constructor throws, and the type stays unusable for the rest of the process, with every
 * access raising TypeInitializationException.
 */
using System;
using System.IO;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PDF.Quick.Layout
{
    /// <summary>
    /// Набор используемых шрифтов.
    /// </summary>
    static class Fonts
    {
        /// <summary>
        /// Заголовочный шрифт.
        /// </summary>
        public static Font CaptionFont { get; }

        /// <summary>
        /// Основной шрифт.
        /// </summary>
        public static Font TextFont { get; }

        /// <summary>
        /// Серый шрифт.
        /// </summary>
        public static Font TextLightFont { get; }

        /// <summary>
        /// Шрифт заголовка таблицы.
        /// </summary>
        public static Font TableCaptionFont { get; }

        /// <summary>
        /// Шрифт данных таблицы.
        /// </summary>
        public static Font TableTextFont { get; }

        /// <summary>
        /// Шрифт подвала.
        /// </summary>
        public static Font FooterFont { get; }

        private static readonly BaseFont SegoeUI;
        private static readonly BaseFont SegoeUIBold;

        static Fonts()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            // IDENTITY_H encodes text as Unicode glyph identifiers, so text beyond Latin-1 can
            // render.
            SegoeUI = BaseFont.CreateFont(Path.Combine(folder, "segoeui.ttf"), BaseFont.IDENTITY_H, false);
            SegoeUIBold = BaseFont.CreateFont(Path.Combine(folder, "segoeuib.ttf"), BaseFont.IDENTITY_H, false);
            CaptionFont = new Font(SegoeUI, 16f, Font.NORMAL, Colors.Blue);
            TextFont = new Font(SegoeUI, 12f, Font.NORMAL, Colors.Black);
            TextLightFont = new Font(SegoeUI, 12f, Font.NORMAL, Colors.LightGray);
            // The bold font is used only for table captions: white text over the LightGray header
            // cells that TableBuilder paints.
            TableCaptionFont = new Font(SegoeUIBold, 14f, Font.NORMAL, Colors.White);
            TableTextFont = new Font(SegoeUI, 12f, Font.NORMAL, Colors.Black);
            FooterFont = new Font(SegoeUI, 12f, Font.NORMAL, Colors.Gray);
        }
    }
}
