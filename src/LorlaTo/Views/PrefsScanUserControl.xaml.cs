using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PrefsScanUserControl.xaml
    /// </summary>
    public partial class PrefsScanUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML; no code-behind logic.
        /// </summary>
        public PrefsScanUserControl()
        {
            InitializeComponent();
        }
    }
}
