using System.Windows;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyExportProjectWindow.xaml
    /// </summary>
    public partial class SurveyExportProjectWindow : Window
    {
        public SurveyExportProjectWindow()
        {
            // InitializeComponent builds the window's XAML content before it is shown.
            InitializeComponent();
        }
    }
}
