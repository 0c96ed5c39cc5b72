/*
 * Three kinds of 6 GHz access point: unknown, indoor or standard power.
 */
namespace LorlaTo.Core.Data.Scan.Raw
{
  public enum ApType6GHz
  {
    AP_TYPE_6GHZ_UNKNOWN = 0,
    AP_TYPE_6GHZ_INDOOR = 1,
    AP_TYPE_6GHZ_STANDARD_POWER = 2
  }
}
