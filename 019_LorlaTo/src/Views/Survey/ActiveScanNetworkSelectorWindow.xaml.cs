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
    }
}
