/*
 * Names five export project pages with fixed values 0 through 4.
 */
namespace LorlaTo.ViewModels.Survey
{
    public enum SurveyExportProjectPageType
    {
        Main            = 0,
        ZonesAndSnapshots = 1,
        Visualizations  = 2,
        ViewOptions     = 3,
        Titles          = 4
    }
}
