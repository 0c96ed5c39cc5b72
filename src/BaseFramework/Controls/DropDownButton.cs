/*
 * Opens a context menu below the button whenever it becomes checked, and unchecks the button when
 * that menu closes, so the toggle state follows whether the menu is open. The Closed handler
 * follows the Menu property, moving from the old menu to the new one on every change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BaseFramework.Controls
{
    /// <summary>
    /// A toggle button that drops its menu down below itself while checked; closing the menu
    /// unchecks it and raises <see cref="MenuClosed"/>.
    /// </summary>
    public class DropDownButton : ToggleButton
    {
        public static readonly DependencyProperty MenuProperty = DependencyProperty.Register(
            nameof(Menu), typeof(ContextMenu), typeof(DropDownButton), new PropertyMetadata(null, OnMenuChanged));

        public event EventHandler MenuClosed;

        public ContextMenu Menu
        {
            get { return (ContextMenu)GetValue(MenuProperty); }
            set { SetValue(MenuProperty, value); }
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);

            if (Menu != null)
            {
                Menu.PlacementTarget = this;
                Menu.Placement = PlacementMode.Bottom;
                Menu.IsOpen = true;
            }
        }

        private static void OnMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (DropDownButton)d;
            // Unhooking the old menu keeps it from unchecking this button after it has been
            // replaced.
            if (e.OldValue is ContextMenu oldMenu)
                oldMenu.Closed -= button.Menu_Closed;
            if (e.NewValue is ContextMenu newMenu)
                newMenu.Closed += button.Menu_Closed;
        }

        private void Menu_Closed(object sender, RoutedEventArgs e)
        {
            // Unchecked first, so MenuClosed handlers already see IsChecked as false.
            IsChecked = false;
            MenuClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
