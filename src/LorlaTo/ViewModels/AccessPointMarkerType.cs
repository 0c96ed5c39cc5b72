/*
 * Enum of access point marker sizes: small, medium, large, or None.
 */
namespace LorlaTo.ViewModels
{
	public enum AccessPointMarkerType
	{
		None,

		Small,

		Medium,

		Large
	}
}
