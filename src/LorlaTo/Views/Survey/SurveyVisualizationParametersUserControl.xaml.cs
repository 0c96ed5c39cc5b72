using System.Windows.Controls;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyVisualizationParametersUserControl.xaml
    /// </summary>
    public partial class SurveyVisualizationParametersUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyVisualizationParametersUserControl"/> class.
        /// </summary>
        public SurveyVisualizationParametersUserControl()
        {
            // Loads the XAML layout; this control has no code-behind logic of its own.
            InitializeComponent();
        }
    }
}
