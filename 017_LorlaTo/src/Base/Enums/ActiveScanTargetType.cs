/*
 * Whether active scanning is off or aimed at current or selected targets.
 */
namespace LorlaTo.Base.Enums
{
    public enum ActiveScanTargetType
    {
        Disabled = 0,
        ForCurrent = 1,
        ForSelected = 2
    }
}
