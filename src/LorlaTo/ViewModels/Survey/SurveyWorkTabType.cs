/*
 * Two work tabs; Project is 0 and the default, Networks 1.
 */
namespace LorlaTo.ViewModels.Survey
{
    public enum SurveyWorkTabType
    {
        Project,
        Networks
    }
}
