/*
 * Two management modes numbered from 1, so the enum's default 0 matches neither.
 */
namespace LorlaTo.ViewModels
{
    public enum PredictiveRouterManagmentType
    {
        Settings = 1,
        ModelList = 2
    }
}
