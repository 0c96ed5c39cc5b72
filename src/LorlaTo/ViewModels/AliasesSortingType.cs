/*
 * Enum choosing whether aliases are sorted by BSSID or by alias text.
 */
namespace LorlaTo.ViewModels
{
	public enum AliasesSortingType
	{
		Bssid,

		Alias
	}
}
