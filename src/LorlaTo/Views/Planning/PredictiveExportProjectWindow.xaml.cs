namespace LorlaTo.Views.Planning
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for PredictiveExportProjectWindow.xaml.
    /// </summary>
    public partial class PredictiveExportProjectWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveExportProjectWindow"/> class.
        /// </summary>
        public PredictiveExportProjectWindow()
        {
            // Builds the export wizard window; its pages are declared in the XAML.
            this.InitializeComponent();
        }
    }
}
