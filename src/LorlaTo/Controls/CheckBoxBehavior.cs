/*
 * Adds an attached bool property that puts the CheckBox template's check-mark border either
 * vertically centered or at the top. A change on a loaded box applies at once. Otherwise it waits
 * for the next Loaded event, which then reads the current value.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Controls {
  public static class CheckBoxBehavior {
    public static readonly DependencyProperty CenterCheckGlyphProperty;

    static CheckBoxBehavior() {
      PropertyMetadata metadata = new FrameworkPropertyMetadata(false, OnCenterCheckGlyphChanged);
      CenterCheckGlyphProperty = DependencyProperty.RegisterAttached("CenterCheckGlyph", typeof(bool), typeof(CheckBoxBehavior), metadata);
    }

    public static void SetCenterCheckGlyph(DependencyObject dependency, bool value) {
      dependency.SetValue(CenterCheckGlyphProperty, value);
    }

    public static bool GetCenterCheckGlyph(DependencyObject dependency) {
      return (bool)dependency.GetValue(CenterCheckGlyphProperty);
    }

    private static void OnCenterCheckGlyphChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      if (d is CheckBox checkBox && e.NewValue is bool bCenter) {
        if (checkBox.IsLoaded)
          AdjustCenterCheckGlyph(checkBox, bCenter);
        else {
          // Removing before adding keeps a single handler when the value changes several times
          // before loading.
          checkBox.Loaded -= CheckBox_Loaded;
          checkBox.Loaded += CheckBox_Loaded;
        }
      }
    }

    private static void CheckBox_Loaded(object sender, RoutedEventArgs args) {
      if (sender is CheckBox checkBox) {
        // The handler detaches itself, so it runs once for each pending change, and it applies
        // whatever value is set at load time.
        checkBox.Loaded -= CheckBox_Loaded;
        AdjustCenterCheckGlyph(checkBox, (bool)checkBox.GetValue(CenterCheckGlyphProperty));
      }
    }

    private static void AdjustCenterCheckGlyph(CheckBox checkBox, bool center) {
      // ApplyTemplate builds the template tree so FindName can find the part. If there is no
      // Border by that name, nothing changes.
      checkBox.ApplyTemplate();
      if (checkBox.Template.FindName(@"CheckMarkBorder", checkBox) is Border checkMark) {
        checkMark.VerticalAlignment = center ? VerticalAlignment.Center : VerticalAlignment.Top;
        // Only the top margin changes: 0 when centered and 3 when top-aligned. The other sides are
        // kept.
        checkMark.Margin = new Thickness(checkMark.Margin.Left, center ? 0 : 3, checkMark.Margin.Right, checkMark.Margin.Bottom);
      }
    }
  }
}
