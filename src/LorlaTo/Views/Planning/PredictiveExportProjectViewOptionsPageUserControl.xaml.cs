namespace LorlaTo.Views.Planning
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PredictiveExportProjectViewOptionsPageUserControl.xaml.
    /// </summary>
    public partial class PredictiveExportProjectViewOptionsPageUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveExportProjectViewOptionsPageUserControl"/> class.
        /// </summary>
        public PredictiveExportProjectViewOptionsPageUserControl()
        {
            // Builds the view options page from XAML; its bindings come from the inherited wizard
            // data context.
            this.InitializeComponent();
        }
    }
}
