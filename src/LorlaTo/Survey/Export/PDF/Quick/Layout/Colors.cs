/*
 * Holds the fixed RGB palette for the PDF layout. Fonts take their text colors from here, and
 * TableBuilder uses these colors for borders, header backgrounds and banded rows.
 */
namespace LorlaTo.Survey.Export.PDF.Quick.Layout {
  using iTextSharp.text;

  public static class Colors {
    public static readonly BaseColor Transparent;
    public static readonly BaseColor Black;
    public static readonly BaseColor Gray;
    public static readonly BaseColor LightGray;
    public static readonly BaseColor White;
    public static readonly BaseColor Lime;
    public static readonly BaseColor LightLime;
    public static readonly BaseColor Blue;

    static Colors() {
      // Alpha is zero. GetDualColumnTable treats this color as a request for borderless cells
      // rather than a fill color.
      Transparent = new BaseColor(0, 0, 0, 0);
      Black = new BaseColor(0, 0, 0);
      Gray = new BaseColor(100, 100, 100);
      LightGray = new BaseColor(145, 145, 145);
      White = new BaseColor(255, 255, 255);
      Lime = new BaseColor(180, 205, 130);
      LightLime = new BaseColor(220, 235, 210);
      Blue = new BaseColor(50, 90, 150);
    }
  }
}
