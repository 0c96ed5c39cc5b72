/*
 * Code-behind for the aliases preferences view; its only job is to load the layout declared in the
 * matching markup file.
 */
using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for AliasesPreferencesUserControl.xaml.
    /// </summary>
    public partial class AliasesPreferencesUserControl : UserControl
    {
        // ----------------------------------------------------------------------
        public AliasesPreferencesUserControl()
        {
            // Loads the markup layout; without this call the control stays empty and its named
            // elements stay null.
            this.InitializeComponent();
        }

        // ----------------------------------------------------------------------
    }
}
