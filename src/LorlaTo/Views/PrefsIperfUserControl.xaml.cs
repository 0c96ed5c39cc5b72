using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PrefsIperfUserControl.xaml
    /// </summary>
    public partial class PrefsIperfUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML; no code-behind logic.
        /// </summary>
        public PrefsIperfUserControl()
        {
            InitializeComponent();
        }
    }
}
