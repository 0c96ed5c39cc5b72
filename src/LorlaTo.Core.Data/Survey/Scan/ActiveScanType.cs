/*
 * Three active-scan settings: Disabled, ForCurrent and ForSelected; no behavior here.
 */
namespace LorlaTo.Core.Data.Survey.Scan
{
  public enum ActiveScanType
  {
    Disabled,
    ForCurrent,
    ForSelected,
  }
}
