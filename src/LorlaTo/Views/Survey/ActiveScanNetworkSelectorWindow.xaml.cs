using System.Windows;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// <para>Represents the window that selects the Wi-Fi networks for active scans.</para>
    /// </summary>
    public partial class ActiveScanNetworkSelectorWindow : Window
    {
        public ActiveScanNetworkSelectorWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// <para>Closes the window with a true result, so the caller keeps the networks selected.</para>
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event arguments.</param>
        private void OkButton_Click(object sender, RoutedEventArgs args)
        {
            DialogResult = true;
        }
    }
}
