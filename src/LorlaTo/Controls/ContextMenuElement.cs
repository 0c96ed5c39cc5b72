/*
 * Adds an attached property that, when set to true on a button inside a ContextMenu, closes that
 * menu on click. The setter parses a string, the change callback hooks Click, and the click
 * handler walks up the visual tree to find the menu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace LorlaTo.Controls {
  public static class ContextMenuElement {
    public static readonly DependencyProperty IsParentContextMenuClosingOnClickProperty =
        DependencyProperty.RegisterAttached("IsParentContextMenuClosingOnClick", typeof(bool), typeof(ContextMenuElement),
          new PropertyMetadata(false, IsParentContextMenuClosingOnClickPropertyChanged));

    [AttachedPropertyBrowsableForType(typeof(ButtonBase))]
    public static bool GetIsParentContextMenuClosingOnClick(DependencyObject obj) {
      return (bool)obj.GetValue(IsParentContextMenuClosingOnClickProperty);
    }

    public static void SetIsParentContextMenuClosingOnClick(DependencyObject obj, string value) {
      bool isClosing;
      // TryParse yields false for null or any text other than true or false (case is ignored), so
      // bad input stores false.
      bool.TryParse(value, out isClosing);
      obj.SetValue(IsParentContextMenuClosingOnClickProperty, isClosing);
    }

    private static void IsParentContextMenuClosingOnClickPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
      // Click is hooked only when the new value is true.
      if (obj is ButtonBase buttonBase && args.NewValue is bool && (bool)args.NewValue)
        buttonBase.Click += ButtonBase_Click;
    }

    private static void ButtonBase_Click(object sender, RoutedEventArgs args) {
      if (sender is ButtonBase obj) {
        DependencyObject parent = obj;
        // The exact-type test matches only ContextMenu itself, not derived types. The walk ends at
        // null when no menu is found above.
        while (parent != null && parent.GetType() != typeof(ContextMenu))
          parent = VisualTreeHelper.GetParent(parent);
        // SetCurrentValue closes the menu without replacing a binding or local value on IsOpen.
        if (parent is ContextMenu contextMenu)
          contextMenu.SetCurrentValue(ContextMenu.IsOpenProperty, false);
      }
    }
  };
}
