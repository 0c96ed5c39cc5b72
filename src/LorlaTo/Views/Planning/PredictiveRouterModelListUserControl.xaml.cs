using System.Windows.Controls;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveRouterModelListUserControl.xaml.
    /// </summary>
    public partial class PredictiveRouterModelListUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveRouterModelListUserControl"/> class.
        /// </summary>
        public PredictiveRouterModelListUserControl()
        {
            // Only loads the XAML. Its behaviour comes from bindings.
            InitializeComponent();
        }
    }
}
