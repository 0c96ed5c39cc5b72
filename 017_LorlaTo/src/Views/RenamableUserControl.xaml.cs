using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using BaseFramework.Core.Extensions;
using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for RenamableUserControl.xaml.
    /// </summary>
    public partial class RenamableUserControl : UserControl
    {
        // ----------------------------------------------------------------------
        public RenamableUserControl()
        {
            this.InitializeComponent();
        }

        // ----------------------------------------------------------------------

        private void NameTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            TextBlock tb = sender as TextBlock;
            if (tb != null)
            {
                // Requires a double click and a rename not already in progress; marking the event
                // handled keeps the second click from reaching parents.
                if (tb.DataContext is RenamableViewModel vm && vm.CanRename && !vm.IsRenameEnabled && args.ClickCount == 2)
                {
                    vm.IsRenameEnabled = true;
                    args.Handled = true;
                }
            }
        }

        // Handle IsVisible changed events
        //  -On dialog load/open: this event is fired before the visual tree is built so "Keyboard.Focus()" won't have any effects (the textbox isn't really initialized)
        private void NameTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            TextBox tb = sender as TextBox;
            // Focus and selection happen only when the box turns visible during an allowed rename,
            // so the user can type over the whole name at once.
            if (tb != null && tb.DataContext is RenamableViewModel { CanRename: true, IsRenameEnabled: true } && args.NewValue is bool isVisible && isVisible)
            {
                tb.Focus();
                tb.SelectAll();
            }
        }

        private void NameTextBox_KeyDown(object sender, KeyEventArgs args)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                switch (args.Key)
                {
                    // On everytime return is pressed, save the content and exit the edit mode
                    case Key.Return:
                        // The binding uses an explicit update trigger, so the name reaches the
                        // view model only here or on focus loss, never per keystroke.
                        tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                        // SetCurrentValue hides the box without replacing its Visibility binding,
                        // so a later rename can show it again.
                        tb.SetCurrentValue(VisibilityProperty, Visibility.Collapsed);
                        args.Handled = true;
                        break;

                    // If escape is pressed, revert to the original value and exit the edit mode
                    case Key.Escape:
                        // Pulls the stored name back over the typed text, discarding the edit
                        // before hiding.
                        tb.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                        tb.SetCurrentValue(VisibilityProperty, Visibility.Collapsed);
                        args.Handled = true;
                        break;
                }
            }
        }

        // When the TextBox loses it's focus, exit the edit mode
        private void NameTextBox_LostFocus(object sender, RoutedEventArgs args)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                // Hiding after Enter or Escape also takes focus away, so this can run again; after
                // Escape the text already matches the source, so saving it again changes nothing.
                tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                tb.SetCurrentValue(VisibilityProperty, Visibility.Collapsed);
                args.Handled = true;
            }
        }

        // When the TextBoxes target is updated, select the text
        private void NameTextBox_TargetUpdated(object sender, DataTransferEventArgs args)
        {
            TextBox tb = sender as TextBox;
            // Reselects only while editing, so an outside name change during a rename stays fully
            // selected.
            if (tb != null && tb.IsVisible && Equals(args.Property, TextBox.TextProperty))
            {
                tb.SelectAll();
            }
        }
    }
}
