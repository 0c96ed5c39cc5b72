/*
 * Makes a DataGrid template column focus the first TextBox in its editing template and select all
 * of its text when a cell enters edit mode, so typing replaces the value. PrepareCellForEdit finds
 * that TextBox with a recursive visual-tree search.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LorlaTo.Views.Controls
{
    public class EditableDataGridTemplateColumn : DataGridTemplateColumn
    {
        /// <summary>
        /// Returns null instead of calling the base implementation, and does nothing when no
        /// TextBox is found.
        /// </summary>
        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            var textBox = FindVisualChild<TextBox>(editingElement as ContentPresenter);

            if (textBox != null)
            {
                textBox.Focus();
                textBox.SelectAll();
            }

            return null;
        }

        /// <summary>
        /// Searches depth-first: each child is tested before its own descendants, the first match
        /// ends the search, and the result is null if nothing matches.
        /// </summary>
        private static TChild FindVisualChild<TChild>(DependencyObject element) where TChild : DependencyObject
        {
            TChild child;
            {
                child = null;
            }
            {
                var count = VisualTreeHelper.GetChildrenCount(element);

                for (var index = 0; index < count; index++)
                {
                    var candidate = VisualTreeHelper.GetChild(element, index);
            
                    if ((child = candidate as TChild) != null)
                    {
                        break;
                    }
                
                    if ((child = FindVisualChild<TChild>(candidate)) != null)
                    {
                        break;
                    }
                }
            }
            return child;
        }
    }
}
