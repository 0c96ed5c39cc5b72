namespace LorlaTo.Views.Planning
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for PredictiveExportProjectVisualizationsPageUserControl.xaml.
    /// </summary>
    public partial class PredictiveExportProjectVisualizationsPageUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveExportProjectVisualizationsPageUserControl"/> class.
        /// </summary>
        public PredictiveExportProjectVisualizationsPageUserControl()
        {
            // Builds the page from XAML, which attaches the TreeViewItem preview mouse handler.
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles focusing when clicked on the TreeViewItem.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void TreeViewItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only leaf items are selected on click. Parent items keep their default handling, and
            // because preview events tunnel, this runs before any child control handles the press.
            if (sender is TreeViewItem item && !item.HasItems)
            {
                item.IsSelected = true;
                // Focus follows the selection so keyboard navigation starts from the clicked item.
                item.Focus();
            }
        }
    }
}
