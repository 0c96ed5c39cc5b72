/*
 * Enum of planning map panels, with values numbered explicitly from 1 to 6.
 */
using LorlaTo.Properties;

namespace LorlaTo.ViewModels.Planning
{
	// ReSharper disable once InconsistentNaming
	public enum MapPanelType
	{
		Layout = 1,
		Snapshot = 2,
		AlignLevels = 3,
		FloorCutouts = 4,
		Heatmap = 5,
		CuttingHeatmap = 6
	}
}
