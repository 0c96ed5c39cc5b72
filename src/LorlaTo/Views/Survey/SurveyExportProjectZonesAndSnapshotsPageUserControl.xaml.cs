/*
 * Code-behind for the zones-and-snapshots export page. When a control inside the tree is clicked,
 * the handler looks up the TreeViewItem that encloses that control and selects it. As a result,
 * clicking a check box also makes its row the tree's selection.
 */
using System.Windows;
using System.Windows.Controls;
using BaseFramework.Controls;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyExportProjectZonesAndSnapshotsPageUserControl.xaml
    /// </summary>
    public partial class SurveyExportProjectZonesAndSnapshotsPageUserControl : UserControl
    {
        public SurveyExportProjectZonesAndSnapshotsPageUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles <see cref="CheckBox"/> click.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event arguments.</param>
        private void DependencyObject_Click(object sender, RoutedEventArgs args)
        {
            DependencyObject dependencyObject = sender as DependencyObject;
            if (dependencyObject == null)
            {
                return;
            }

            // The lookup uses Helpers.GetParent from BaseFramework.Controls. If no TreeViewItem is
            // returned, the click leaves the current selection unchanged.
            TreeViewItem treeViewItem = Helpers.GetParent<TreeViewItem>(dependencyObject, 1);
            if (treeViewItem == null)
            {
                return;
            }

            // Selecting the item has the same effect on the tree's selection as clicking the row
            // itself.
            treeViewItem.IsSelected = true;
        }
    }
}
