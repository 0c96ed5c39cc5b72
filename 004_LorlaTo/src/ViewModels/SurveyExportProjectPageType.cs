/*
 * Names five project export page kinds, from Main through Titles.
 */
namespace LorlaTo.ViewModels
{
    public enum SurveyExportProjectPageType
    {
        Main,
        ZonesAndSnapshots,
        Visualizations,
        ViewOptions,
        Titles
    }
}
