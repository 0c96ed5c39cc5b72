/*
 * Forms a project export can take, from Advanced to raw data.
 */
namespace LorlaTo.Base.Enums
{
    public enum ProjectExportingType
    {
        Advanced = 0,
        Quick = 1,
        OnlyHeatmap = 2,
        RawData = 3
    }
}
