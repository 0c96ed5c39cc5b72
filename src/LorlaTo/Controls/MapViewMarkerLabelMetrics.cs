/*
 * Shared sizing constants for map view marker labels: font size and icon gap.
 */
namespace LorlaTo.Controls
{
	internal static class MapViewMarkerLabelMetrics
	{
		#region Public Constants

		public const double EM_SIZE = 13;
		public const double ICON_GAP = 6;

		#endregion
	}
}
