/*
 * Sixteen values numbered 0 to 15, where 6 through 13 are reserved and 15 is the wildcard.
 */
namespace LorlaTo.Core.Data.Scan.Raw
{
  public enum Ant
  {
    Private = 0,
    PrivateWithGuest = 1,
    ChargeablePublic = 2,
    FreePublic = 3,
    Personal = 4,
    EmergencyOnly = 5,
    Resvd6 = 6,
    Resvd7 = 7,
    Resvd8 = 8,
    Resvd9 = 9,
    Resvd10 = 10,
    Resvd11 = 11,
    Resvd12 = 12,
    Resvd13 = 13,
    TestOrExperimental = 14,
    Wildcard = 15,
  }
}
