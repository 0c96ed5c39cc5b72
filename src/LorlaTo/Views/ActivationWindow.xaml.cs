/*
 * Keeps spaces out of this window's advanced text boxes. Pasted Unicode text has its spaces
 * removed before it is inserted, and the space bar is swallowed, so a value such as a key can only
 * be entered without spaces.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents a activation window.</para>
    /// </summary>
    public partial class ActivationWindow : Window
    {
        /// <summary>
        /// <para>Initializes new instance of <see cref="ActivationWindow"/> class.</para>
        /// </summary>
        public ActivationWindow()
        {
            this.InitializeComponent();
        }

        private void AdvancedTextBox_Pasting(Object sender, DataObjectPastingEventArgs args)
        {
            if (sender is BaseFramework.Controls.AdvancedTextBox && args.DataObject.GetDataPresent(DataFormats.UnicodeText))
            {
                // The whole data object is replaced, so any other formats it carried are dropped;
                // for example "AB CD EF" pastes as "ABCDEF". Only the ordinary space character is
                // removed, not tabs.
                args.DataObject = new DataObject(DataFormats.UnicodeText, ((String)args.DataObject.GetData(DataFormats.UnicodeText)).Replace(" ", String.Empty));
            }
        }

        private void AdvancedTextBox_PreviewKeyDown(Object sender, KeyEventArgs args)
        {
            if (sender is BaseFramework.Controls.AdvancedTextBox && args.Key == Key.Space)
            {
                // Handling the key in the preview phase stops the text box from ever inserting the
                // space.
                args.Handled = true;
            }
        }
    }
}
