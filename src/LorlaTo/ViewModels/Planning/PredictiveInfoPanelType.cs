/*
 * Enum of info panel kinds, from empty through building, zone, floor and access point details.
 */
namespace LorlaTo.ViewModels.Planning
{
	// ReSharper disable once InconsistentNaming
	public enum PredictiveInfoPanelType
	{
		Empty,
		BuildingInfo,
		ZoneInfo,
		FloorZoneInfo,
		FloorOverlapInfo,
		AccessPointGroupInfo,
		AccessPointInfo
	}
}
