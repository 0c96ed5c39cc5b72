using System.Windows.Controls;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveAccessPointPopupUserControl.xaml.
    /// </summary>
    public partial class PredictiveAccessPointPopupUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveAccessPointPopupUserControl"/> class.
        /// </summary>
        public PredictiveAccessPointPopupUserControl()
        {
            // Loads the XAML layout; the popup has no code-behind logic.
            InitializeComponent();
        }
    }
}
