/*
 * Names the five survey page kinds, StartPage through ProjectPage.
 */
namespace LorlaTo.ViewModels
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
