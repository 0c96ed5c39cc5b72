using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for ReporterWindow.xaml
    /// </summary>
    public partial class ReporterWindow : Window
    {
        /// <summary>
        /// Only loads the XAML; no code-behind logic.
        /// </summary>
        public ReporterWindow()
        {
            InitializeComponent();
        }
    }
}
