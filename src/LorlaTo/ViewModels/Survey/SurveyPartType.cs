/*
 * Survey parts as pages, implicitly numbered 0 to 4 from StartPage.
 */
namespace LorlaTo.ViewModels.Survey
{
    public enum SurveyPartType
    {
        StartPage,
        PaintPage,
        CalibrationPage,
        DataPointPage,
        ProjectPage
    }
}
