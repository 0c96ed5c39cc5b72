using System;
using System.Windows;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveAntennaNameEditorWindow.xaml.
    /// </summary>
    public partial class PredictiveAntennaNameEditorWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveAntennaNameEditorWindow"/> class.
        /// </summary>
        public PredictiveAntennaNameEditorWindow()
        {
            InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs args)
        {
            // Setting DialogResult closes a dialog shown with ShowDialog and makes it return
            // false.
            this.DialogResult = false;
        }

        /// <summary>
        /// Runs on every activation, so focus and caret go back to the text box each time the
        /// window regains focus.
        /// </summary>
        private void Window_Activated(object sender, EventArgs args)
        {
            this.ModelTextBox.Focus();
            // Puts the caret after the existing text so the name can be extended rather than
            // overwritten.
            this.ModelTextBox.CaretIndex = this.ModelTextBox.Text.Length;
        }
    }
}
