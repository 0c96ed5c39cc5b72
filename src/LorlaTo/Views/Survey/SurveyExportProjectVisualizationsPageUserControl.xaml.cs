using System.Windows.Controls;
using System.Windows.Input;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyExportProjectVisualizationsPageUserControl.xaml
    /// </summary>
    public partial class SurveyExportProjectVisualizationsPageUserControl : UserControl
    {
        public SurveyExportProjectVisualizationsPageUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles mouse down event for tree view item.
        /// </summary>
        /// <param name="sender" type="object">Event sender.</param>
        /// <param name="e" type="MouseButtonEventArgs">Event arguments.</param>
        private void TreeViewItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Try to cast 'sender' object to TreeViewItem type
            TreeViewItem current = sender as TreeViewItem;
            // Only leaf items are selected and focused here; items with children keep the
            // TreeView's default click handling. The preview event runs before the item's content
            // handles the press.
            if (current != null && !current.HasItems)
            {
                // We need this TreeViewItem to be selected.
                // Also, focus it to make it able to receive keyboard events.
                current.IsSelected = true;
                current.Focus();
            }
        }
    }
}
