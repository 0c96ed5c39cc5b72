/*
 * Code-behind for a page of the project export view whose click handler marks the tree item around
 * the clicked element as selected, so a click on an inner control also selects its row.
 */
namespace LorlaTo.Views.Planning
{
    using System.Windows;
    using System.Windows.Controls;
    using BaseFramework.Controls;

    /// <summary>
    /// Interaction logic for PredictiveExportProjectZonesAndSnapshotsPageUserControl.xaml.
    /// </summary>
    public partial class PredictiveExportProjectZonesAndSnapshotsPageUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveExportProjectZonesAndSnapshotsPageUserControl"/> class.
        /// </summary>
        public PredictiveExportProjectZonesAndSnapshotsPageUserControl()
        {
            this.InitializeComponent();
        }

        private void DependencyObject_Click(object sender, RoutedEventArgs args)
        {
            if (sender is DependencyObject element)
            {
                var item = Helpers.GetParent<TreeViewItem>(element, 1);
                // If no enclosing tree item is found, the click leaves the current selection
                // unchanged.
                if (item != null)
                {
                    item.IsSelected = true;
                }
            }
        }
    }
}
