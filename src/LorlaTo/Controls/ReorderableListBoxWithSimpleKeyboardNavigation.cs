using System;
using System.Windows.Input;
using BaseFramework.Controls;

namespace LorlaTo.Controls;

/// <summary>
/// List box that handles the navigation keys itself, moving selection and focus one item at a time.
/// </summary>
public class ReorderableListBoxWithSimpleKeyboardNavigation : ReorderableListBox
{
    protected override void OnKeyDown( KeyEventArgs e )
    {
        if (e.Key==Key.PageUp || e.Key==Key.PageDown || e.Key==Key.End || e.Key==Key.Home || e.Key==Key.Up || e.Key==Key.Down)
        {
            int index = SelectedIndex;
            // The last item is excluded from keyboard navigation; End and Down stop at the
            // second-to-last index, or at -1 (no selection) when there is none.
            int lastIndex = Math.Max(Items.Count - 2, -1);
            switch (e.Key)
            {
                case Key.Up:
                    // With no selection, SelectedIndex is -1, so Up keeps -1 and Down gives 0.
                    index = index<=0 ? index : index - 1;
                    break;
                case Key.Down:
                    index = index==lastIndex ? index : index + 1;
                    break;
                case Key.PageUp:
                case Key.Home:
                    index = 0;
                    break;
                case Key.PageDown:
                case Key.End:
                    index = lastIndex;
                    break;
            }

            SelectedIndex = index;
            // The container can be null when the item is virtualized and not generated, in which
            // case selection moves but focus does not.
            if (ItemContainerGenerator.ContainerFromIndex( index ) is ReorderableListBoxItem item)
            {
                item.BringIntoView();
                item.Focus();
            }

            e.Handled = true;
        }
        else
        {
            base.OnKeyDown( e );
        }
    }
}
