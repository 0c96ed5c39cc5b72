/*
 * A template column that, when a cell enters edit mode, focuses the first TextBox in the editing
 * content and selects all of its text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using BaseFramework.Diagnostics;

namespace LorlaTo.Controls {
  public class EditableDataGridTemplateColumn : DataGridTemplateColumn {
    protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs) {
      var textBox = FindVisualChild<System.Windows.Controls.TextBox>(editingElement as ContentPresenter);
      if (textBox != null) {
        textBox.Focus();
        textBox.SelectAll();
      }
      return null;
    }

    /// <summary>
    /// Searches depth-first. It checks each child, then that child's whole subtree, before moving
    /// to the next sibling. It returns the first match, or null if there is none.
    /// </summary>
    private static TChild FindVisualChild<TChild>(DependencyObject element) where TChild : DependencyObject {
      TChild child = null;
      int childrenCount = VisualTreeHelper.GetChildrenCount(element);
      for (int i = 0; i < childrenCount; i++) {
        var visualChild = VisualTreeHelper.GetChild(element, i);
        if (visualChild is TChild) {
          child = (TChild)visualChild;
          break;
        }
        child = FindVisualChild<TChild>(visualChild);
        if (child != null)
          break;
      }
      return child;
    }
  }
}
