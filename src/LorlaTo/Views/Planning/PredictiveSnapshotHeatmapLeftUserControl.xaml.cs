using System.Windows.Controls;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveSnapshotHeatmapLeftUserControl.xaml.
    /// </summary>
    public partial class PredictiveSnapshotHeatmapLeftUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LorlaTo.Views.Planning.PredictiveSnapshotHeatmapLeftUserControl"/> class.
        /// Interaction logic for PredictiveSnapshotHeatmapLeftUserControl.xaml.
        /// </summary>
        public PredictiveSnapshotHeatmapLeftUserControl()
        {
            // Only loads the XAML. There is no code-behind logic.
            InitializeComponent();
        }
    }
}
