/*
 * Forces pending edits in the alias text box to be committed by moving keyboard focus off it, both
 * when Return is pressed and when the window closes. Closing is cancelled if that move of focus
 * changes the box's text.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Current predictive router management window.
    /// </summary>
    public partial class PredictiveRouterManagementWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveRouterManagementWindow"/> class.
        /// </summary>
        public PredictiveRouterManagementWindow()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, CancelEventArgs args)
        {
            if (Keyboard.FocusedElement == AliasTextBox)
            {
                // The text is read before focus moves, so it can be compared with the text after
                // the box has lost focus.
                string width = AliasTextBox.Text;

                DefaultButton.Focus();

                // If losing focus rewrote the text, the close is cancelled.
                if (width != AliasTextBox.Text)
                {
                    args.Cancel = true;
                }
            }
        }

        private void AliasTextBox_PreviewKeyDown(object sender, KeyEventArgs args)
        {
            if (args.Key == Key.Return)
            {
                DefaultButton.Focus();

                // Focus() fails when DefaultButton cannot take focus. In that case focus is
                // cleared and given to CloseButton, so the text box still loses focus.
                if (!DefaultButton.IsFocused)
                {
                    Keyboard.ClearFocus();
                    CloseButton.Focus();
                }

                // Handling Return here keeps it from reaching Window_KeyDown, which repeats the
                // same focus move for Return pressed elsewhere in the window.
                args.Handled = true;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DefaultButton.Focus();

                if (!DefaultButton.IsFocused)
                {
                    Keyboard.ClearFocus();
                    CloseButton.Focus();
                }

                e.Handled = true;
            }
        }
    }
}
