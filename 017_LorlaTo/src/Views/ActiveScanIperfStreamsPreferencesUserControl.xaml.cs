using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// A tab which shows iperf-related preferences of the Active Scan feature.
    /// </summary>
    public partial class ActiveScanIperfPreferencesUserControl : UserControl
    {
        #region constructors

        /// <summary>
        /// Builds the iperf tab from its XAML; its controls do not exist before this call returns.
        /// </summary>
        public ActiveScanIperfPreferencesUserControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
