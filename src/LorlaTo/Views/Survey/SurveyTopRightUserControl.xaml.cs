/*
 * Creates the survey view's top-right control from its XAML markup.
 */
namespace LorlaTo.Views.Survey
{
    public partial class SurveyTopRightUserControl
    {
        public SurveyTopRightUserControl()
        {
            InitializeComponent();
        }
    }
}
