namespace LorlaTo.Views.Planning
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PredictiveExportProjectTitlesPageUserControl.xaml.
    /// </summary>
    public partial class PredictiveExportProjectTitlesPageUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveExportProjectTitlesPageUserControl"/> class.
        /// </summary>
        public PredictiveExportProjectTitlesPageUserControl()
        {
            // Builds the titles page from XAML; its bindings come from the inherited wizard data
            // context.
            this.InitializeComponent();
        }
    }
}
