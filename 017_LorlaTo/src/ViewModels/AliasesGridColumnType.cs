/*
 * Two-member enum, Bssid and Alias, used as aliases grid column types.
 */
namespace LorlaTo.ViewModels
{
    public enum AliasesGridColumnType
    {
        Bssid,
        Alias
    }
}
