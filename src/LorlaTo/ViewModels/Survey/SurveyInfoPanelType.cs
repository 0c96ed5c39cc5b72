/*
 * Names which info panel shows; Empty, value 0, is the default.
 */
namespace LorlaTo.ViewModels.Survey
{
    public enum SurveyInfoPanelType
    {
        Empty                   = 0,
        SnapshotInfo            = 1,
        AccessPointGroupInfo    = 2,
        AccessPointInfo         = 3
    }
}
