/*
 * Names the two work tab kinds: Project and Networks.
 */
namespace LorlaTo.ViewModels
{
    public enum SurveyWorkTabType
    {
        Project,
        Networks
    }
}
