using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PrefsAliasesUserControl.xaml
    /// </summary>
    public partial class PrefsAliasesUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML; behavior lives in markup and bindings.
        /// </summary>
        public PrefsAliasesUserControl()
        {
            InitializeComponent();
        }
    }
}
