/*
 * Code-behind for a user control that does nothing beyond loading its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for SidePanelEmptyStateUserControl.xaml
    /// </summary>
    public partial class SidePanelEmptyStateUserControl : UserControl
    {
        public SidePanelEmptyStateUserControl()
        {
            InitializeComponent();
        }
    }
}
