using System.Windows.Controls;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveTopRightUserControl.xaml.
    /// </summary>
    public partial class PredictiveTopRightUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LorlaTo.Views.Planning.PredictiveTopRightUserControl"/> class.
        /// Interaction logic for PredictiveTopRightUserControl.xaml.
        /// </summary>
        public PredictiveTopRightUserControl()
        {
            // Only loads the XAML. There is no code-behind logic.
            InitializeComponent();
        }
    }
}
