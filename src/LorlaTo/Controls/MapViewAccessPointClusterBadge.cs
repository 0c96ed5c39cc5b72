/*
 * Draws a cluster marker: an icon centred on a point and, below it, a rounded badge showing the
 * member count. Both rectangles are returned through out parameters so callers can hit-test them
 * later. The brushes, the border pen and both icons are looked up once, in the static constructor,
 * from application resources. If one of them is missing, Draw skips that part, or falls back to
 * white for the text.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using BaseFramework.Controls;
using Strings = LorlaTo.Resources.Strings;

namespace LorlaTo.Controls {
internal static class MapViewAccessPointClusterBadge {

  public const double ICON_SIZE = 36.0;

  public const double GAP = 6.0;

  public const double RADIUS = 6.0;

  public const double PADDING_X = 6.0;

  public const double PADDING_Y = 2.0;

  public const double FONT_SIZE = 11.0;

  private static readonly Brush s_FillBrush;

  private static readonly Brush s_TextBrush;

  private static readonly Pen s_BorderPen;

  private static readonly Icon s_Icon;

  private static readonly Icon s_IconSelected;

  /// <summary>
  /// Runs once, on first use of the class, so Application.Current must already exist.
  /// TryFindResource returns null for a missing key instead of throwing. The pen is frozen, so it
  /// can no longer be modified.
  /// </summary>
  static MapViewAccessPointClusterBadge() {
    s_FillBrush = (Brush)Application.Current.TryFindResource("Brush_FF00BFA5");
    s_TextBrush = (Brush)Application.Current.TryFindResource("Brush_FFFFFFFF");

    Brush brush = (Brush)Application.Current.TryFindResource("Brush_20000000");

    if (brush != null) {
      s_BorderPen = new Pen(brush, 1.0);
      s_BorderPen.Freeze();
    } else {
      s_BorderPen = null;
    }

    s_Icon = (Icon)Application.Current.TryFindResource("Icon_ApMarkerCluster");
    s_IconSelected = (Icon)Application.Current.TryFindResource("Icon_ApMarkerCluster_Selected");
  }

  /// <summary>
  /// Example: center (100, 100) gives iconRect (82, 82, 36, 36). If the text measures 20 by 14, the
  /// badge is 32 by 18 at (84, 124), which is GAP below the icon bottom at 118.
  /// </summary>
  public static void Draw(MapViewRenderer renderer, Point center, int count, bool selected, out Rect iconRect, out Rect badgeRect) {
    iconRect = new Rect(center.X - 0.5 * ICON_SIZE, center.Y - 0.5 * ICON_SIZE, ICON_SIZE, ICON_SIZE);

    string text = string.Format(Strings.Doc.Text_AccessPointClusterBadge, count);
    Typeface typeface = new Typeface(renderer.TypefaceDefault.FontFamily, FontStyles.Normal, FontWeights.Bold, renderer.TypefaceDefault.Stretch);
    FormattedText formattedText = renderer.GetFormattedText(text, typeface, FONT_SIZE, s_TextBrush ?? Brushes.White);

    badgeRect = new Rect(center.X - 0.5 * (formattedText.Width + PADDING_X + PADDING_X), iconRect.Bottom + GAP, formattedText.Width + PADDING_X + PADDING_X, formattedText.Height + PADDING_Y + PADDING_Y);

    if (s_Icon != null) {
      // The selected flag picks the alternate icon. Whichever icon is used is rasterized for the
      // renderer's DPI scale.
      ImageSource imageSource = selected ? s_IconSelected.GetImageSourceFor(renderer.DpiScale) : s_Icon.GetImageSourceFor(renderer.DpiScale);
      renderer.Context.DrawImage(imageSource, iconRect);
    }

    if (s_FillBrush != null) {
      renderer.Context.DrawRoundedRectangle(s_FillBrush, s_BorderPen, badgeRect, RADIUS, RADIUS);
    }

    // The badge was sized from this same text, so centring reduces to offsets of PADDING_X and
    // PADDING_Y.
    double x = badgeRect.X + 0.5 * (badgeRect.Width - formattedText.Width);
    double y = badgeRect.Y + 0.5 * (badgeRect.Height - formattedText.Height);

    renderer.Context.DrawText(formattedText, new Point(x, y));
  }

}

}
