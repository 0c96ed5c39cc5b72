/*
 * Drives in-place renaming of an item bound to a RenamableViewModel. A double click on the name
 * turns rename mode on, and the text box that appears takes focus with its text selected. Return
 * or losing focus commits the typed name, while Escape restores the bound name. Every handler
 * reads state from the sender's DataContext rather than from fields.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for RenamableUserControl.xaml
    /// </summary>
    public partial class RenamableUserControl : UserControl
    {
        public RenamableUserControl()
        {
            InitializeComponent();
        }

        #region XAML features

        private void NameTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            TextBlock textBlock = sender as TextBlock;

            if (textBlock != null)
            {
                RenamableViewModel viewModel = textBlock.DataContext as RenamableViewModel;

                if (viewModel != null)
                {
                    // A click while renaming is already on, or on an item that cannot be renamed,
                    // falls through untouched.
                    if (viewModel.CanRename && !viewModel.IsRenameEnabled)
                    {
                        if (args.ClickCount == 2)
                        {
                            // Double mouse-click
                            viewModel.IsRenameEnabled = true;
                            // Marking the event handled stops it from routing to parent elements.
                            args.Handled = true;
                        }
                    }
                }
            }
        }

        private void NameTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                RenamableViewModel viewModel = textBox.DataContext as RenamableViewModel;

                // Focus is taken only when the box becomes visible (NewValue true) during an
                // allowed rename, not when it is hidden.
                if (viewModel != null
                    && viewModel.CanRename
                    && viewModel.IsRenameEnabled
                    && args.NewValue is bool
                    && (bool)args.NewValue)
                {
                    textBox.Focus();
                    textBox.SelectAll();
                }
            }
        }

        private void NameTextBox_KeyDown(object sender, KeyEventArgs args)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                switch (args.Key)
                {
                    case Key.Return:
                        {
                            // Return writes the edited text to the view model before hiding the
                            // box.
                            textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                            // SetCurrentValue changes Visibility without replacing any binding or
                            // style setter on it.
                            textBox.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Collapsed);
                            args.Handled = true;
                            break;
                        }

                    case Key.Escape:
                        {
                            // Escape discards the edit by reloading the text from the bound
                            // source.
                            textBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                            textBox.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Collapsed);
                            args.Handled = true;
                            break;
                        }
                }
            }
        }

        private void NameTextBox_LostFocus(object sender, RoutedEventArgs args)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // Leaving the box by a focus change commits the text just as Return does.
                textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                textBox.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Collapsed);
                args.Handled = true;
            }
        }

        private void NameTextBox_TargetUpdated(object sender, DataTransferEventArgs args)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // When new text arrives from the source while the box is showing, all of it is
                // selected again so that further typing replaces it.
                if (textBox.IsVisible
                    && object.Equals(args.Property, TextBox.TextProperty))
                {
                    textBox.SelectAll();
                }
            }
        }

        #endregion
    }
}
