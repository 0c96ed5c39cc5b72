/*
 * Observable settings contract for the inspector's table layout and graph options. For each of the
 * 19 access point columns there is a visibility flag, a DataGridLength width and an integer
 * display position. All three groups share the same name stem, so Ssid has IsColSsidVisible,
 * ColSsidWidth and ColSsidIndex. The record table has width entries only. The remaining members
 * hold the side panel width, the current sorting rule and the RSSI graph switches for each band.
 */
using System.ComponentModel;
using System.Windows.Controls;
using LorlaTo.ViewModels;

namespace LorlaTo.Configuration
{
	public interface IInspectorDisplaySettings : INotifyPropertyChanged
	{
		#region Public Properties

		// View tables
		bool IsColSsidVisible { get; set; }

		bool IsColBssidVisible { get; set; }

		bool IsColAliasVisible { get; set; }

		bool IsColRssiGraphVisible { get; set; }

		bool IsColChannelVisible { get; set; }

		bool IsColFrequencyVisible { get; set; }

		bool IsColChannelWidthVisible { get; set; }

		bool IsColBandVisible { get; set; }

		bool IsColSecurityVisible { get; set; }

		bool IsColVendorVisible { get; set; }

		bool IsColTypeVisible { get; set; }

		bool IsColPhyTypesVisible { get; set; }

		bool IsColRssiLevelVisible { get; set; }

		bool IsColRssiVisible { get; set; }

		bool IsColRssiPercentageVisible { get; set; }

		bool IsColRssiAverageVisible { get; set; }

		bool IsColRssiMaxVisible { get; set; }

		bool IsColRssiMinVisible { get; set; }

		bool IsColTimeVisible { get; set; }

		// Width ap details
		DataGridLength ColSsidWidth { get; set; }

		DataGridLength ColBssidWidth { get; set; }

		DataGridLength ColAliasWidth { get; set; }

		DataGridLength ColRssiGraphWidth { get; set; }

		DataGridLength ColChannelWidth { get; set; }

		DataGridLength ColFrequencyWidth { get; set; }

		/// <summary>
		/// Width of the ChannelWidth column, which is why the word is doubled in the name.
		/// </summary>
		DataGridLength ColChannelWidthWidth { get; set; }

		DataGridLength ColBandWidth { get; set; }

		DataGridLength ColSecurityWidth { get; set; }

		DataGridLength ColVendorWidth { get; set; }

		DataGridLength ColTypeWidth { get; set; }

		DataGridLength ColPhyTypesWidth { get; set; }

		DataGridLength ColRssiLevelWidth { get; set; }

		DataGridLength ColRssiWidth { get; set; }

		DataGridLength ColRssiPercentageWidth { get; set; }

		DataGridLength ColRssiAverageWidth { get; set; }

		DataGridLength ColRssiMaxWidth { get; set; }

		DataGridLength ColRssiMinWidth { get; set; }

		DataGridLength ColTimeWidth { get; set; }

		// Width record details
		DataGridLength ColRecordTimeWidth { get; set; }

		/// <summary>
		/// The record table has only these five width settings and no visibility or position
		/// counterparts.
		/// </summary>
		DataGridLength ColRecordRssiWidth { get; set; }

		DataGridLength ColRecordChannelWidth { get; set; }

		DataGridLength ColRecordSecurityWidth { get; set; }

		DataGridLength ColRecordPhyTypesWidth { get; set; }

		// Sorting position ap
		int ColSsidIndex { get; set; }

		int ColBssidIndex { get; set; }

		int ColAliasIndex { get; set; }

		int ColRssiGraphIndex { get; set; }

		int ColChannelIndex { get; set; }

		int ColFrequencyIndex { get; set; }

		int ColChannelWidthIndex { get; set; }

		int ColBandIndex { get; set; }

		int ColSecurityIndex { get; set; }

		int ColVendorIndex { get; set; }

		int ColTypeIndex { get; set; }

		int ColPhyTypesIndex { get; set; }

		int ColRssiLevelIndex { get; set; }

		int ColRssiIndex { get; set; }

		int ColRssiPercentageIndex { get; set; }

		int ColRssiAverageIndex { get; set; }

		int ColRssiMaxIndex { get; set; }

		int ColRssiMinIndex { get; set; }

		int ColTimeIndex { get; set; }

		/// <summary>
		/// Side panel size uses a WPF GridLength, unlike the DataGridLength column widths above.
		/// </summary>
		System.Windows.GridLength InspectorSidePanelWidth { get; set; }

		/// <summary>
		/// Sorting is keyed by InspectorSortingType. Its members mirror the column stems here,
		/// except that the RSSI graph column is named RssiChart.
		/// </summary>
		BaseFramework.Controls.SortingRule<InspectorSortingType> InspectorSortingRuleCurrent { get; set; }

		/// <summary>
		/// Time range of the RSSI graphs, picked from the Small, Medium and Large values.
		/// </summary>
		InspectorRssiGraphsIntervalType InspectorRssiGraphsIntervalTypeCurrent { get; set; }

		bool IsRssiGraphsAutoscrollEnabled { get; set; }

		bool IsRssiGraphsVisible { get; set; }

		/// <summary>
		/// One switch per band for 2, 5 and 6. The paired InactiveNetworks flags below choose
		/// whether inactive networks are drawn on that band's graph.
		/// </summary>
		bool IsBand2GraphsVisible { get; set; }

		bool IsBand5GraphsVisible { get; set; }

		bool IsBand6GraphsVisible { get; set; }

		bool IsBand2GraphsInactiveNetworksVisible { get; set; }

		bool IsBand5GraphsInactiveNetworksVisible { get; set; }

		bool IsBand6GraphsInactiveNetworksVisible { get; set; }

		#endregion
	}
}
