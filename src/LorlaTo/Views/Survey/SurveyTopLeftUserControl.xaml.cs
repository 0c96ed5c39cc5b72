/*
 * Creates the survey view's top-left control from its XAML markup.
 */
namespace LorlaTo.Views.Survey
{
    public partial class SurveyTopLeftUserControl
    {
        public SurveyTopLeftUserControl()
        {
            InitializeComponent();
        }
    }
}
