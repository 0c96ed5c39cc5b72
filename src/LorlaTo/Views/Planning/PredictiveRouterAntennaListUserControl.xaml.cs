namespace LorlaTo.Views.Planning
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PredictiveRouterAntennaListUserControl.xaml.
    /// </summary>
    public partial class PredictiveRouterAntennaListUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveRouterAntennaListUserControl"/> class.
        /// </summary>
        public PredictiveRouterAntennaListUserControl()
        {
            // Builds the antenna list from XAML; its content comes from bindings.
            this.InitializeComponent();
        }
    }
}
