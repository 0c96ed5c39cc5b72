using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// A tab which shows HTTP-related preferences of the Active Scan feature.
    /// </summary>
    public partial class ActiveScanHttpPreferencesUserControl : UserControl
    {
        #region constructors

        /// <summary>
        /// Builds the HTTP tab from its XAML; its controls do not exist before this call.
        /// </summary>
        public ActiveScanHttpPreferencesUserControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
