/*
 * Loads the report typefaces from font files embedded in the assembly and exposes ready-made
 * iTextSharp Font objects, each a fixed mix of typeface, point size and color. The static
 * constructor runs once, on first use of any member. It picks the font files from the UI culture
 * of the thread that makes that first access, and the choice then holds for as long as the class
 * stays loaded. Each font file goes from resource stream to byte array (GetEmbeddedFontBytes),
 * then to BaseFont (CreateBaseFont), then into the shared Font properties below.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace LorlaTo.Core.Data.Reports {

    internal static class Fonts {

        /// <summary>
        /// One base font per weight. Under a Japanese UI culture several of these fields hold the
        /// same BaseFont instance, so the weights look alike there.
        /// </summary>
        private static readonly BaseFont s_BlackFont;
        private static readonly BaseFont s_ExtraBoldFont;
        private static readonly BaseFont s_BoldFont;
        private static readonly BaseFont s_SemiBoldFont;
        private static readonly BaseFont s_RegularFont;
        private static readonly BaseFont s_ItalicFont;

        /// <summary>
        /// Each name states weight, point size and color. Every Font here is built once and shared
        /// by all callers, so changing one of them changes it for every later user.
        /// </summary>
        public static Font Black40BlackFont { get; private set; }
        public static Font ExtraBold20BlackFont { get; private set; }
        public static Font ExtraBold16BlackFont { get; private set; }
        public static Font ExtraBold14BlackFont { get; private set; }
        public static Font Bold16BlackFont { get; private set; }
        public static Font Bold14BlackFont { get; private set; }
        public static Font Bold10BlackFont { get; private set; }
        public static Font Bold10DarkGrayFont { get; private set; }
        public static Font Bold10BlueFont { get; private set; }
        public static Font Bold10VioletFont { get; private set; }
        public static Font SemiBold20DarkGrayFont { get; private set; }
        public static Font SemiBold16DarkGrayFont { get; private set; }
        public static Font SemiBold14DarkGrayFont { get; private set; }
        public static Font SemiBold10BlackFont { get; private set; }
        public static Font SemiBold10DarkGrayFont { get; private set; }
        public static Font SemiBold8BlackFont { get; private set; }
        public static Font SemiBold8DarkGrayFont { get; private set; }
        public static Font Regular16DarkGrayFont { get; private set; }
        public static Font Regular14DarkGrayFont { get; private set; }
        public static Font Regular10DarkGrayFont { get; private set; }
        public static Font Regular8DarkGrayFont { get; private set; }
        public static Font Italic10BlackFont { get; private set; }

        static Fonts() {
            // Any culture whose name begins with "ja", such as ja-JP, takes the CJK branch. Every
            // other culture, including the invariant one with an empty name, uses the per-weight
            // files.
            if (Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja")) {
                // The three heavier weights share the Medium file and the three lighter ones share
                // the Regular file, so only two font files are loaded in this branch.
                BaseFont baseFont = CreateBaseFont("NotoSansCJKjp-Medium.otf");
                s_BlackFont = baseFont;
                s_ExtraBoldFont = baseFont;
                s_BoldFont = baseFont;
                BaseFont baseFont2 = CreateBaseFont("NotoSansCJKjp-Regular.otf");
                s_SemiBoldFont = baseFont2;
                s_RegularFont = baseFont2;
                s_ItalicFont = baseFont2;
            }
            else {
                // Six separate files, one per weight, are loaded in this branch.
                s_BlackFont = CreateBaseFont("NunitoSans-Black.ttf");
                s_ExtraBoldFont = CreateBaseFont("NunitoSans-ExtraBold.ttf");
                s_BoldFont = CreateBaseFont("NunitoSans-Bold.ttf");
                s_SemiBoldFont = CreateBaseFont("NunitoSans-SemiBold.ttf");
                s_RegularFont = CreateBaseFont("NunitoSans-Regular.ttf");
                s_ItalicFont = CreateBaseFont("NunitoSans-Italic.ttf");
            }
            // Every Font passes Font.NORMAL as its style. The weight comes only from the chosen
            // base font file, not from a style flag.
            Black40BlackFont = new Font(s_BlackFont, 40f, Font.NORMAL, Colors.Black);
            ExtraBold20BlackFont = new Font(s_ExtraBoldFont, 20f, Font.NORMAL, Colors.Black);
            ExtraBold16BlackFont = new Font(s_ExtraBoldFont, 16f, Font.NORMAL, Colors.Black);
            ExtraBold14BlackFont = new Font(s_ExtraBoldFont, 14f, Font.NORMAL, Colors.Black);
            Bold16BlackFont = new Font(s_BoldFont, 16f, Font.NORMAL, Colors.Black);
            Bold14BlackFont = new Font(s_BoldFont, 14f, Font.NORMAL, Colors.Black);
            Bold10BlackFont = new Font(s_BoldFont, 10f, Font.NORMAL, Colors.Black);
            Bold10DarkGrayFont = new Font(s_BoldFont, 10f, Font.NORMAL, Colors.DarkGray);
            Bold10BlueFont = new Font(s_BoldFont, 10f, Font.NORMAL, Colors.Blue);
            Bold10VioletFont = new Font(s_BoldFont, 10f, Font.NORMAL, Colors.Violet);
            SemiBold20DarkGrayFont = new Font(s_SemiBoldFont, 20f, Font.NORMAL, Colors.DarkGray);
            SemiBold16DarkGrayFont = new Font(s_SemiBoldFont, 16f, Font.NORMAL, Colors.DarkGray);
            SemiBold14DarkGrayFont = new Font(s_SemiBoldFont, 14f, Font.NORMAL, Colors.DarkGray);
            SemiBold10BlackFont = new Font(s_SemiBoldFont, 10f, Font.NORMAL, Colors.Black);
            SemiBold10DarkGrayFont = new Font(s_SemiBoldFont, 10f, Font.NORMAL, Colors.DarkGray);
            SemiBold8BlackFont = new Font(s_SemiBoldFont, 8f, Font.NORMAL, Colors.Black);
            SemiBold8DarkGrayFont = new Font(s_SemiBoldFont, 8f, Font.NORMAL, Colors.DarkGray);
            Regular16DarkGrayFont = new Font(s_RegularFont, 16f, Font.NORMAL, Colors.DarkGray);
            Regular14DarkGrayFont = new Font(s_RegularFont, 14f, Font.NORMAL, Colors.DarkGray);
            Regular10DarkGrayFont = new Font(s_RegularFont, 10f, Font.NORMAL, Colors.DarkGray);
            Regular8DarkGrayFont = new Font(s_RegularFont, 8f, Font.NORMAL, Colors.DarkGray);
            Italic10BlackFont = new Font(s_ItalicFont, 10f, Font.NORMAL, Colors.Black);
        }

        /// <summary>
        /// Passes Identity-H as the encoding, false for the embedded flag and true for the cached
        /// flag. The font bytes come from the assembly resource rather than from a file path; the
        /// name is still given to CreateFont along with them.
        /// </summary>
        private static BaseFont CreateBaseFont(string name) {
            return BaseFont.CreateFont(name, "Identity-H", false, true, GetEmbeddedFontBytes(name), null);
        }

        /// <summary>
        /// The resource name is the "LorlaTo.Resources.Fonts." prefix plus the file name. If no
        /// resource matches, the stream is null and the Length read throws.
        /// </summary>
        private static byte[] GetEmbeddedFontBytes(string name) {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("LorlaTo.Resources.Fonts." + name)) {
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                return bytes;
            }
        }

    }

}
