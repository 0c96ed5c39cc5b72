using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PrefsBackupUserControl.xaml
    /// </summary>
    public partial class PrefsBackupUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML; no code-behind logic.
        /// </summary>
        public PrefsBackupUserControl()
        {
            InitializeComponent();
        }
    }
}
