/*
 * Code-behind for the active scan preferences view; its only job is to load the layout declared in
 * the matching markup file.
 */
using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for ActiveScanPreferencesUserControl.xaml.
    /// </summary>
    public partial class ActiveScanPreferencesUserControl : UserControl
    {
        // ----------------------------------------------------------------------
        public ActiveScanPreferencesUserControl()
        {
            // Loads the markup layout; without this call the control shows nothing and its named
            // elements stay null.
            this.InitializeComponent();
        }

        // ----------------------------------------------------------------------
    }
}
