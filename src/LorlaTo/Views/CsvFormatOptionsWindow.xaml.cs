/*
 * Each custom delimiter or escape-character menu item moves keyboard focus into its matching text
 * box, so the user can type the custom value right after choosing it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents a csv format options window.</para>
    /// </summary>
    public partial class CsvFormatOptionsWindow : Window
    {
        /// <summary>
        /// <para>Initializes new instance of <see cref="CsvFormatOptionsWindow"/> class.</para>
        /// </summary>
        public CsvFormatOptionsWindow()
        {
            this.InitializeComponent();
        }

        private void CustomLineDelimiterMenuItem_Click(Object sender, RoutedEventArgs args)
        {
            // Focus returns false and leaves focus unchanged if the text box cannot take focus.
            this.CustomLineDelimiterTextBox.Focus();
        }

        private void CustomValueDelimiterMenuItem_Click(Object sender, RoutedEventArgs args)
        {
            this.CustomValueDelimiterTextBox.Focus();
        }

        private void CustomEscapeCharacterMenuItem_Click(Object sender, RoutedEventArgs args)
        {
            this.CustomEscapeCharacterTextBox.Focus();
        }
    }
}
