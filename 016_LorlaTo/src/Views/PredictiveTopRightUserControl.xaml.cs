using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>Interaction logic for PredictiveTopRightUserControl.xaml</summary>
    public partial class PredictiveTopRightUserControl : UserControl
    {
        /// <summary>Initializes a new instance of the <see cref="PredictiveTopRightUserControl" /> class.</summary>
        public PredictiveTopRightUserControl()
        {
            // InitializeComponent loads the XAML layout and wires its named elements and handlers,
            // so nothing in this control may be touched before it runs.
            InitializeComponent();
        }
    }
}
