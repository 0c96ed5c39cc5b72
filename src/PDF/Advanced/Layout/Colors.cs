/*
 * A fixed palette of iTextSharp BaseColor values, built once in the static constructor; the
 * get-only properties mean callers cannot swap a palette entry for another instance.
 */
using iTextSharp.text;

namespace PDF.Advanced.Layout
{
  /// <summary>
  /// Статический класс предопределенных цветов.
  /// </summary>
  internal static class Colors
  {
    public static BaseColor Transparent { get; }
    public static BaseColor Black { get; }
    public static BaseColor Gray { get; }
    public static BaseColor LightGray { get; }
    public static BaseColor LightBlue { get; }
    public static BaseColor White { get; }
    public static BaseColor Lime { get; }
    public static BaseColor LightLime { get; }
    public static BaseColor DarkLime { get; }
    public static BaseColor Brown { get; }

    static Colors()
    {
      // The fourth argument is alpha, and zero makes this entry fully transparent; every other
      // entry uses the three-argument constructor, which gives an opaque color.
      Transparent = new BaseColor(0, 0, 0, 0);
      Black = new BaseColor(0, 0, 0);
      Gray = new BaseColor(100, 100, 100);
      LightGray = new BaseColor(215, 215, 215);
      LightBlue = new BaseColor(95, 150, 200);
      White = new BaseColor(255, 255, 255);
      Lime = new BaseColor(180, 205, 130);
      LightLime = new BaseColor(220, 235, 210);
      DarkLime = new BaseColor(90, 140, 80);
      Brown = new BaseColor(195, 90, 15);
    }
  }
}
