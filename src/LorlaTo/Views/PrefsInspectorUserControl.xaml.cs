using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PrefsInspectorUserControl.xaml
    /// </summary>
    public partial class PrefsInspectorUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML; behavior lives in markup and bindings.
        /// </summary>
        public PrefsInspectorUserControl()
        {
            InitializeComponent();
        }
    }
}
