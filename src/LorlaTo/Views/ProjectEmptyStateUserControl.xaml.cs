/*
 * Code-behind for a user control that only loads its XAML layout and holds no logic.
 */
using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for ProjectEmptyStateUserControl.xaml
    /// </summary>
    public partial class ProjectEmptyStateUserControl : UserControl
    {
        public ProjectEmptyStateUserControl()
        {
            InitializeComponent();
        }
    }
}
