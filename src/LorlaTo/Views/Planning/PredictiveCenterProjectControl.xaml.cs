namespace LorlaTo.Views.Planning
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PredictiveCenterProjectControl.xaml.
    /// </summary>
    public partial class PredictiveCenterProjectControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveCenterProjectControl"/> class.
        /// </summary>
        public PredictiveCenterProjectControl()
        {
            // Builds the visual tree from the XAML; named elements and event handlers are only
            // wired up after this call.
            this.InitializeComponent();
        }
    }
}
