namespace LorlaTo.Views.Planning
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PredictiveCenterUserControl.xaml.
    /// </summary>
    public partial class PredictiveCenterUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveCenterUserControl"/> class.
        /// </summary>
        public PredictiveCenterUserControl()
        {
            // Builds the visual tree from the XAML; named elements and event handlers exist only
            // after this call.
            this.InitializeComponent();
        }
    }
}
