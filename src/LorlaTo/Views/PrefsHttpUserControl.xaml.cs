using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PrefsHttpUserControl.xaml
    /// </summary>
    public partial class PrefsHttpUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML; no code-behind logic.
        /// </summary>
        public PrefsHttpUserControl()
        {
            InitializeComponent();
        }
    }
}
