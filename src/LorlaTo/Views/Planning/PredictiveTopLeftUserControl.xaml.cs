using System.Windows.Controls;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveTopLeftUserControl.xaml.
    /// </summary>
    public partial class PredictiveTopLeftUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LorlaTo.Views.Planning.PredictiveTopLeftUserControl"/> class.
        /// Interaction logic for PredictiveTopLeftUserControl.xaml.
        /// </summary>
        public PredictiveTopLeftUserControl()
        {
            // Only loads the XAML. There is no code-behind logic.
            InitializeComponent();
        }
    }
}
