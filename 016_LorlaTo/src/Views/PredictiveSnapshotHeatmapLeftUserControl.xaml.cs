/*
 * Code-behind for the left heatmap panel, which only loads its XAML.
 */
using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PredictiveSnapshotHeatmapLeftUserControl.xaml
    /// </summary>
    public partial class PredictiveSnapshotHeatmapLeftUserControl : UserControl
    {
        public PredictiveSnapshotHeatmapLeftUserControl()
        {
            InitializeComponent();
        }
    }
}
