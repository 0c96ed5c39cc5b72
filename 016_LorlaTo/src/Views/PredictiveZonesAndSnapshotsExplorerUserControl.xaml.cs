using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>Interaction logic for PredictiveZonesAndSnapshotsExplorerUserControl.xaml</summary>
    public partial class PredictiveZonesAndSnapshotsExplorerUserControl : UserControl
    {
        /// <summary>Initializes a new instance of the <see cref="PredictiveZonesAndSnapshotsExplorerUserControl" /> class.</summary>
        public PredictiveZonesAndSnapshotsExplorerUserControl()
        {
            // InitializeComponent builds the XAML-defined content, so it must run before anything
            // else in the constructor uses named elements.
            InitializeComponent();
        }
    }
}
