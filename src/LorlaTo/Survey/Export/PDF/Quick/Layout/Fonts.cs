/*
 * Builds the PDF text fonts from the regular and bold Segoe UI files in the system fonts folder,
 * using Identity-H encoding and colors from Colors. If either file cannot be loaded, CreateFont
 * throws inside the static constructor, and every later use of Fonts fails with a
 * TypeInitializationException.
 */
namespace LorlaTo.Survey.Export.PDF.Quick.Layout {
  using System;
  using System.IO;
  using iTextSharp.text;
  using iTextSharp.text.pdf;

  public static class Fonts {
    static readonly BaseFont s_SegoeUI;
    static readonly BaseFont s_SegoeUIBold;
    public static readonly Font CaptionFont;
    public static readonly Font TextFont;
    public static readonly Font TextLightFont;
    public static readonly Font TableCaptionFont;
    public static readonly Font TableTextFont;
    public static readonly Font FooterFont;

    static Fonts() {
      string path = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
      s_SegoeUI = BaseFont.CreateFont(Path.Combine(path, "segoeui.ttf"), BaseFont.IDENTITY_H, false);
      s_SegoeUIBold = BaseFont.CreateFont(Path.Combine(path, "segoeuib.ttf"), BaseFont.IDENTITY_H, false);
      CaptionFont = new Font(s_SegoeUI, 16, Font.NORMAL, Colors.Blue);
      TextFont = new Font(s_SegoeUI, 12, Font.NORMAL, Colors.Black);
      TextLightFont = new Font(s_SegoeUI, 12, Font.NORMAL, Colors.LightGray);
      // Bold 14-point white, used for header captions drawn on the light gray header cells.
      TableCaptionFont = new Font(s_SegoeUIBold, 14, Font.NORMAL, Colors.White);
      TableTextFont = new Font(s_SegoeUI, 12, Font.NORMAL, Colors.Black);
      FooterFont = new Font(s_SegoeUI, 12, Font.NORMAL, Colors.Gray);
    }
  }
}
