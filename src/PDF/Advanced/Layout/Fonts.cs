/*
 * Loads two TrueType faces, regular and bold, from the system fonts folder once, when the class is
 * first used. Every Font it exposes is built from one of those two with its own size, style and
 * colour. Bold faces use the separate bold file with NORMAL style instead of a bold style flag. A
 * missing font file makes the static constructor throw, so the first access to any font fails with
 * a TypeInitializationException.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PDF.Advanced.Layout
{
    internal static class Fonts
    {
        private static BaseFont SegoeUI;
        private static BaseFont SegoeUIBold;

        /// <summary>
        /// The fonts folder comes from Environment.SpecialFolder.Fonts. Both files must exist
        /// there, or loading fails before any font is assigned.
        /// </summary>
        static Fonts()
        {
            var fontsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
			
            // Identity-H encoding maps text through Unicode glyph IDs rather than a single-byte
            // code page, so any character the font covers can be written.
            SegoeUI = BaseFont.CreateFont(System.IO.Path.Combine(fontsDirectory, "segoeui.ttf"), BaseFont.IDENTITY_H, false);
            SegoeUIBold = BaseFont.CreateFont(System.IO.Path.Combine(fontsDirectory, "segoeuib.ttf"), BaseFont.IDENTITY_H, false);

            // Sizes run from 20 points for the title down to 9 points for the visualization
            // parameters and table fonts. Link fonts differ from text fonts only by underline and
            // light blue colour.
            TitleCaptionFont = new Font(SegoeUIBold, 20, Font.NORMAL, Colors.Black);
            CaptionBlueFont = new Font(SegoeUI, 16, Font.NORMAL, Colors.LightBlue);
            CaptionBlackFont = new Font(SegoeUIBold, 14, Font.NORMAL, Colors.Black);
			CaptionBrownFont = new Font(SegoeUIBold, 14, Font.NORMAL, Colors.Brown);
            TextFont = new Font(SegoeUI, 12, Font.NORMAL, Colors.Black);
			TextLightFont = new Font(SegoeUI, 12, Font.NORMAL, Colors.Gray);
			LinkFont = new Font(SegoeUI, 12, Font.UNDERLINE, Colors.LightBlue);
            PathFont = new Font(SegoeUI, 12, Font.NORMAL, Colors.DarkLime);
			PropertyNameFont = new Font(SegoeUIBold, 12, Font.NORMAL, Colors.Black);
            PropertyValueFont = new Font(SegoeUI, 12, Font.NORMAL, Colors.Black);
			VisualParamsCaptionFont = new Font(SegoeUIBold, 9, Font.NORMAL, Colors.Black);
			VisualParamsTextFont = new Font(SegoeUI, 9, Font.NORMAL, Colors.Black);
			TableCaptionFont = new Font(SegoeUIBold, 9, Font.NORMAL, Colors.Black);
            TableTextFont = new Font(SegoeUI, 9, Font.NORMAL, Colors.Black);
            TableLinkFont = new Font(SegoeUI, 9, Font.UNDERLINE, Colors.LightBlue);
            HeaderFont = new Font(SegoeUI, 14, Font.NORMAL, Colors.Black);
            FooterFont = new Font(SegoeUI, 12, Font.NORMAL, Colors.Black);
        }

        public static Font TitleCaptionFont { get; }
        
        public static Font CaptionBlueFont { get; }

		public static Font CaptionBlackFont { get; }
		
		public static Font CaptionBrownFont { get; }
		
        public static Font TextFont { get; }
		
		public static Font TextLightFont { get; }
		
		public static Font LinkFont { get; }
		
		public static Font PathFont { get; }

        public static Font PropertyNameFont { get; }
		
		public static Font PropertyValueFont { get; }
		
		public static Font VisualParamsCaptionFont { get; }
		
		public static Font VisualParamsTextFont { get; }

        public static Font TableCaptionFont { get; }
        
        public static Font TableTextFont { get; }
        
        public static Font TableLinkFont { get; }
        
        public static Font HeaderFont { get; }
        
        public static Font FooterFont { get; }
    }
}
