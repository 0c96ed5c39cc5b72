/*
 * Code-behind for the legend view; its only job is to load the layout declared in the matching
 * markup file.
 */
using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for LegendUserControl.xaml.
    /// </summary>
    public partial class LegendUserControl : UserControl
    {
        // ----------------------------------------------------------------------
        public LegendUserControl()
        {
            // Loads the markup layout; without this call the control stays empty and its named
            // elements stay null.
            this.InitializeComponent();
        }

        // ----------------------------------------------------------------------
    }
}
