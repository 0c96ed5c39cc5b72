/*
 * Code-behind for a router management window that, on Return or on closing, moves focus from the
 * alias text box to the default button, and cancels the close if that focus move changed the alias
 * text.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PredictiveRouterManagementWindow.xaml
    /// </summary>
    public partial class PredictiveRouterManagementWindow : Window
    {
        public PredictiveRouterManagementWindow()
        {
            InitializeComponent();
        }


        #region Event Handlers

        private void Window_Closing(object sender, CancelEventArgs args)
        {
            // Focus leaves the alias box before the window goes; the text is compared before and
            // after, and any difference keeps the window open so the changed value stays visible.
            if (Keyboard.FocusedElement == this.AliasTextBox)
            {
                string oldValue = this.AliasTextBox.Text;
                this.DefaultButton.Focus();
                if (oldValue != this.AliasTextBox.Text)
                {
                    args.Cancel = true;
                }
            }
        }

        private void AliasTextBox_PreviewKeyDown(object sender, KeyEventArgs args)
        {
            // Handled stops Return from reaching other handlers once focus has moved to the
            // default button.
            if (args.Key == Key.Return)
            {
                this.DefaultButton.Focus();
                args.Handled = true;
            }
        }        

        #endregion
    }
}
