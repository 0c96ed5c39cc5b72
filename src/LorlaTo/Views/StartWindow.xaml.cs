using System.Windows;
using BaseFramework.Composition;
using BaseFramework.Diagnostics;
using LorlaTo.Resources;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for StartWindow.xaml
    /// </summary>
    public partial class StartWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartWindow"/> class.
        /// </summary>
        public StartWindow()
        {
            // Builds the window from its XAML; the window is meant to be shown as a dialog.
            InitializeComponent();
        }

        private void StartButton_Click(object sender, RoutedEventArgs args)
        {
            // Setting DialogResult closes a window shown with ShowDialog, and it throws if the
            // window was not shown that way.
            DialogResult = true;
        }
    }
}
