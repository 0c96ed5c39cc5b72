/*
 * Names four info panel states, from Empty to AccessPointInfo.
 */
namespace LorlaTo.ViewModels
{
    public enum SurveyInfoPanelType
    {
        Empty,
        SnapshotInfo,
        AccessPointGroupInfo,
        AccessPointInfo
    }
}
