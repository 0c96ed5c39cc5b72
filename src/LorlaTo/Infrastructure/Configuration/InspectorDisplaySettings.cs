/*
 * Exposes the inspector view's display settings (column visibility, widths and order, side panel
 * width, sorting, RSSI graph options and per-band graph toggles) as typed properties. Each
 * property only forwards to a getter or setter delegate given to the constructor, so the class
 * holds no values of its own. The AppSettings constructor binds those delegates to the settings
 * object: the column properties go through its string indexer, and the other properties go through
 * dedicated AppSettings properties. PropertyChanged subscriptions are passed straight to the
 * source object, so change notifications come from the source and never from this class.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using BaseFramework.Controls;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Configuration;
using LorlaTo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Infrastructure.Configuration
{
	/// <summary>
	/// Thin, stateless adapter over a settings store; reads and writes take effect immediately on
	/// the backing store through the delegates, with no caching or batching in between.
	/// </summary>
	public sealed class InspectorDisplaySettings : IInspectorDisplaySettings, INotifyPropertyChanged
	{
		/// <summary>
		/// Custom add/remove accessors keep no handler list of their own, so subscribing here is
		/// the same as subscribing on the source. This class never raises the event; a handler runs
		/// only when the source raises it.
		/// </summary>
		public event PropertyChangedEventHandler? PropertyChanged
		{
			add => m_Source.PropertyChanged += value;
			// Removal has to target the same source as the add accessor, or handlers attached
			// through this wrapper could never be detached.
			remove => m_Source.PropertyChanged -= value;
		}
		/// <summary>
		/// Used only for event forwarding; the values themselves flow through the delegate fields.
		/// </summary>
		private readonly INotifyPropertyChanged m_Source;

		/// <summary>
		/// Each column visibility property passes its own name, via nameof, as the key to the
		/// shared visibility delegates. With the AppSettings constructor, reading IsColSsidVisible
		/// becomes (bool)settings["IsColSsidVisible"], so renaming a property here also changes the
		/// settings key it reads and writes.
		/// </summary>
		public bool IsColSsidVisible { get => m_GetColumnVisibility(nameof(IsColSsidVisible)); set => m_SetColumnVisibility(nameof(IsColSsidVisible), value); }
		public bool IsColBssidVisible { get => m_GetColumnVisibility(nameof(IsColBssidVisible)); set => m_SetColumnVisibility(nameof(IsColBssidVisible), value); }
		public bool IsColAliasVisible { get => m_GetColumnVisibility(nameof(IsColAliasVisible)); set => m_SetColumnVisibility(nameof(IsColAliasVisible), value); }
		public bool IsColRssiGraphVisible { get => m_GetColumnVisibility(nameof(IsColRssiGraphVisible)); set => m_SetColumnVisibility(nameof(IsColRssiGraphVisible), value); }
		public bool IsColChannelVisible { get => m_GetColumnVisibility(nameof(IsColChannelVisible)); set => m_SetColumnVisibility(nameof(IsColChannelVisible), value); }
		public bool IsColFrequencyVisible { get => m_GetColumnVisibility(nameof(IsColFrequencyVisible)); set => m_SetColumnVisibility(nameof(IsColFrequencyVisible), value); }
		public bool IsColChannelWidthVisible { get => m_GetColumnVisibility(nameof(IsColChannelWidthVisible)); set => m_SetColumnVisibility(nameof(IsColChannelWidthVisible), value); }
		public bool IsColBandVisible { get => m_GetColumnVisibility(nameof(IsColBandVisible)); set => m_SetColumnVisibility(nameof(IsColBandVisible), value); }
		public bool IsColSecurityVisible { get => m_GetColumnVisibility(nameof(IsColSecurityVisible)); set => m_SetColumnVisibility(nameof(IsColSecurityVisible), value); }
		public bool IsColVendorVisible { get => m_GetColumnVisibility(nameof(IsColVendorVisible)); set => m_SetColumnVisibility(nameof(IsColVendorVisible), value); }
		public bool IsColTypeVisible { get => m_GetColumnVisibility(nameof(IsColTypeVisible)); set => m_SetColumnVisibility(nameof(IsColTypeVisible), value); }
		public bool IsColPhyTypesVisible { get => m_GetColumnVisibility(nameof(IsColPhyTypesVisible)); set => m_SetColumnVisibility(nameof(IsColPhyTypesVisible), value); }
		public bool IsColRssiLevelVisible { get => m_GetColumnVisibility(nameof(IsColRssiLevelVisible)); set => m_SetColumnVisibility(nameof(IsColRssiLevelVisible), value); }
		public bool IsColRssiVisible { get => m_GetColumnVisibility(nameof(IsColRssiVisible)); set => m_SetColumnVisibility(nameof(IsColRssiVisible), value); }
		public bool IsColRssiPercentageVisible { get => m_GetColumnVisibility(nameof(IsColRssiPercentageVisible)); set => m_SetColumnVisibility(nameof(IsColRssiPercentageVisible), value); }
		public bool IsColRssiAverageVisible { get => m_GetColumnVisibility(nameof(IsColRssiAverageVisible)); set => m_SetColumnVisibility(nameof(IsColRssiAverageVisible), value); }
		public bool IsColRssiMaxVisible { get => m_GetColumnVisibility(nameof(IsColRssiMaxVisible)); set => m_SetColumnVisibility(nameof(IsColRssiMaxVisible), value); }
		public bool IsColRssiMinVisible { get => m_GetColumnVisibility(nameof(IsColRssiMinVisible)); set => m_SetColumnVisibility(nameof(IsColRssiMinVisible), value); }
		/// <summary>
		/// The visibility set stops at the time column; the record columns further down have width
		/// properties only.
		/// </summary>
		public bool IsColTimeVisible { get => m_GetColumnVisibility(nameof(IsColTimeVisible)); set => m_SetColumnVisibility(nameof(IsColTimeVisible), value); }

		/// <summary>
		/// Column widths use the same name-as-key scheme as visibility. The AppSettings binding
		/// casts the indexer result to DataGridLength, so a stored value of another type makes the
		/// getter throw.
		/// </summary>
		public DataGridLength ColSsidWidth { get => m_GetColumnWidth(nameof(ColSsidWidth)); set => m_SetColumnWidth(nameof(ColSsidWidth), value); }
		public DataGridLength ColBssidWidth { get => m_GetColumnWidth(nameof(ColBssidWidth)); set => m_SetColumnWidth(nameof(ColBssidWidth), value); }
		public DataGridLength ColAliasWidth { get => m_GetColumnWidth(nameof(ColAliasWidth)); set => m_SetColumnWidth(nameof(ColAliasWidth), value); }
		public DataGridLength ColRssiGraphWidth { get => m_GetColumnWidth(nameof(ColRssiGraphWidth)); set => m_SetColumnWidth(nameof(ColRssiGraphWidth), value); }
		public DataGridLength ColChannelWidth { get => m_GetColumnWidth(nameof(ColChannelWidth)); set => m_SetColumnWidth(nameof(ColChannelWidth), value); }
		public DataGridLength ColFrequencyWidth { get => m_GetColumnWidth(nameof(ColFrequencyWidth)); set => m_SetColumnWidth(nameof(ColFrequencyWidth), value); }
		public DataGridLength ColChannelWidthWidth { get => m_GetColumnWidth(nameof(ColChannelWidthWidth)); set => m_SetColumnWidth(nameof(ColChannelWidthWidth), value); }
		public DataGridLength ColBandWidth { get => m_GetColumnWidth(nameof(ColBandWidth)); set => m_SetColumnWidth(nameof(ColBandWidth), value); }
		public DataGridLength ColSecurityWidth { get => m_GetColumnWidth(nameof(ColSecurityWidth)); set => m_SetColumnWidth(nameof(ColSecurityWidth), value); }
		public DataGridLength ColVendorWidth { get => m_GetColumnWidth(nameof(ColVendorWidth)); set => m_SetColumnWidth(nameof(ColVendorWidth), value); }
		public DataGridLength ColTypeWidth { get => m_GetColumnWidth(nameof(ColTypeWidth)); set => m_SetColumnWidth(nameof(ColTypeWidth), value); }
		public DataGridLength ColPhyTypesWidth { get => m_GetColumnWidth(nameof(ColPhyTypesWidth)); set => m_SetColumnWidth(nameof(ColPhyTypesWidth), value); }
		public DataGridLength ColRssiLevelWidth { get => m_GetColumnWidth(nameof(ColRssiLevelWidth)); set => m_SetColumnWidth(nameof(ColRssiLevelWidth), value); }
		public DataGridLength ColRssiWidth { get => m_GetColumnWidth(nameof(ColRssiWidth)); set => m_SetColumnWidth(nameof(ColRssiWidth), value); }
		public DataGridLength ColRssiPercentageWidth { get => m_GetColumnWidth(nameof(ColRssiPercentageWidth)); set => m_SetColumnWidth(nameof(ColRssiPercentageWidth), value); }
		public DataGridLength ColRssiAverageWidth { get => m_GetColumnWidth(nameof(ColRssiAverageWidth)); set => m_SetColumnWidth(nameof(ColRssiAverageWidth), value); }
		public DataGridLength ColRssiMaxWidth { get => m_GetColumnWidth(nameof(ColRssiMaxWidth)); set => m_SetColumnWidth(nameof(ColRssiMaxWidth), value); }
		public DataGridLength ColRssiMinWidth { get => m_GetColumnWidth(nameof(ColRssiMinWidth)); set => m_SetColumnWidth(nameof(ColRssiMinWidth), value); }
		public DataGridLength ColTimeWidth { get => m_GetColumnWidth(nameof(ColTimeWidth)); set => m_SetColumnWidth(nameof(ColTimeWidth), value); }
		/// <summary>
		/// These record columns have widths but no visibility or index properties in this class, so
		/// only their width goes through the settings store here.
		/// </summary>
		public DataGridLength ColRecordTimeWidth { get => m_GetColumnWidth(nameof(ColRecordTimeWidth)); set => m_SetColumnWidth(nameof(ColRecordTimeWidth), value); }
		public DataGridLength ColRecordRssiWidth { get => m_GetColumnWidth(nameof(ColRecordRssiWidth)); set => m_SetColumnWidth(nameof(ColRecordRssiWidth), value); }
		public DataGridLength ColRecordChannelWidth { get => m_GetColumnWidth(nameof(ColRecordChannelWidth)); set => m_SetColumnWidth(nameof(ColRecordChannelWidth), value); }
		public DataGridLength ColRecordSecurityWidth { get => m_GetColumnWidth(nameof(ColRecordSecurityWidth)); set => m_SetColumnWidth(nameof(ColRecordSecurityWidth), value); }
		public DataGridLength ColRecordPhyTypesWidth { get => m_GetColumnWidth(nameof(ColRecordPhyTypesWidth)); set => m_SetColumnWidth(nameof(ColRecordPhyTypesWidth), value); }

		/// <summary>
		/// Column positions as ints, again keyed by property name. With the AppSettings binding,
		/// (int)settings[name] needs a boxed int; a null or differently typed stored value throws
		/// on read.
		/// </summary>
		public int ColSsidIndex { get => m_GetColumnIndex(nameof(ColSsidIndex)); set => m_SetColumnIndex(nameof(ColSsidIndex), value); }
		public int ColBssidIndex { get => m_GetColumnIndex(nameof(ColBssidIndex)); set => m_SetColumnIndex(nameof(ColBssidIndex), value); }
		public int ColAliasIndex { get => m_GetColumnIndex(nameof(ColAliasIndex)); set => m_SetColumnIndex(nameof(ColAliasIndex), value); }
		public int ColRssiGraphIndex { get => m_GetColumnIndex(nameof(ColRssiGraphIndex)); set => m_SetColumnIndex(nameof(ColRssiGraphIndex), value); }
		public int ColChannelIndex { get => m_GetColumnIndex(nameof(ColChannelIndex)); set => m_SetColumnIndex(nameof(ColChannelIndex), value); }
		public int ColFrequencyIndex { get => m_GetColumnIndex(nameof(ColFrequencyIndex)); set => m_SetColumnIndex(nameof(ColFrequencyIndex), value); }
		public int ColChannelWidthIndex { get => m_GetColumnIndex(nameof(ColChannelWidthIndex)); set => m_SetColumnIndex(nameof(ColChannelWidthIndex), value); }
		public int ColBandIndex { get => m_GetColumnIndex(nameof(ColBandIndex)); set => m_SetColumnIndex(nameof(ColBandIndex), value); }
		public int ColSecurityIndex { get => m_GetColumnIndex(nameof(ColSecurityIndex)); set => m_SetColumnIndex(nameof(ColSecurityIndex), value); }
		public int ColVendorIndex { get => m_GetColumnIndex(nameof(ColVendorIndex)); set => m_SetColumnIndex(nameof(ColVendorIndex), value); }
		public int ColTypeIndex { get => m_GetColumnIndex(nameof(ColTypeIndex)); set => m_SetColumnIndex(nameof(ColTypeIndex), value); }
		public int ColPhyTypesIndex { get => m_GetColumnIndex(nameof(ColPhyTypesIndex)); set => m_SetColumnIndex(nameof(ColPhyTypesIndex), value); }
		public int ColRssiLevelIndex { get => m_GetColumnIndex(nameof(ColRssiLevelIndex)); set => m_SetColumnIndex(nameof(ColRssiLevelIndex), value); }
		public int ColRssiIndex { get => m_GetColumnIndex(nameof(ColRssiIndex)); set => m_SetColumnIndex(nameof(ColRssiIndex), value); }
		public int ColRssiPercentageIndex { get => m_GetColumnIndex(nameof(ColRssiPercentageIndex)); set => m_SetColumnIndex(nameof(ColRssiPercentageIndex), value); }
		public int ColRssiAverageIndex { get => m_GetColumnIndex(nameof(ColRssiAverageIndex)); set => m_SetColumnIndex(nameof(ColRssiAverageIndex), value); }
		public int ColRssiMaxIndex { get => m_GetColumnIndex(nameof(ColRssiMaxIndex)); set => m_SetColumnIndex(nameof(ColRssiMaxIndex), value); }
		public int ColRssiMinIndex { get => m_GetColumnIndex(nameof(ColRssiMinIndex)); set => m_SetColumnIndex(nameof(ColRssiMinIndex), value); }
		public int ColTimeIndex { get => m_GetColumnIndex(nameof(ColTimeIndex)); set => m_SetColumnIndex(nameof(ColTimeIndex), value); }
		
		/// <summary>
		/// Unlike the columns, the side panel width has its own delegate pair with no key, bound to
		/// settings.InspectorSidePanelWidth.
		/// </summary>
		public GridLength InspectorSidePanelWidth { get => m_GetSidePanelWidth(); set => m_SetSidePanelWidth(value); }
		/// <summary>
		/// The whole sorting rule is read and written as a single value through one delegate pair.
		/// </summary>
		public SortingRule<InspectorSortingType> InspectorSortingRuleCurrent { get => m_GetSortingRule(); set => m_SetSortingRule(value); }
		public InspectorRssiGraphsIntervalType InspectorRssiGraphsIntervalTypeCurrent { get => m_GetInterval(); set => m_SetInterval(value); }
		public bool IsRssiGraphsAutoscrollEnabled { get => m_GetAutoscroll(); set => m_SetAutoscroll(value); }
		/// <summary>
		/// Master RSSI graph visibility, separate from the per-band toggles below; this class does
		/// not combine the two.
		/// </summary>
		public bool IsRssiGraphsVisible { get => m_GetVisibility(); set => m_SetVisibility(value); }
		/// <summary>
		/// Each graph band has one property per band. Only Band24, Band5 and Band6 are mapped by the
		/// static helpers, so a new BandType value needs a new case there as well as a new
		/// property.
		/// </summary>
		public bool IsBand2GraphsVisible { get => m_GetBandVisibility(BandType.Band24); set => m_SetBandVisibility(BandType.Band24, value); }
		public bool IsBand5GraphsVisible { get => m_GetBandVisibility(BandType.Band5); set => m_SetBandVisibility(BandType.Band5, value); }
		public bool IsBand6GraphsVisible { get => m_GetBandVisibility(BandType.Band6); set => m_SetBandVisibility(BandType.Band6, value); }
		/// <summary>
		/// Inactive-network toggles use the same BandType keying as band visibility but go through
		/// their own delegate pair and helper methods.
		/// </summary>
		public bool IsBand2GraphsInactiveNetworksVisible { get => m_GetInactiveNetworksVisibility(BandType.Band24); set => m_SetInactiveNetworksVisibility(BandType.Band24, value); }
		public bool IsBand5GraphsInactiveNetworksVisible { get => m_GetInactiveNetworksVisibility(BandType.Band5); set => m_SetInactiveNetworksVisibility(BandType.Band5, value); }
		public bool IsBand6GraphsInactiveNetworksVisible { get => m_GetInactiveNetworksVisibility(BandType.Band6); set => m_SetInactiveNetworksVisibility(BandType.Band6, value); }

		/// <summary>
		/// All delegate fields are readonly and set once by the constructor after null checks, so
		/// each one is non-null for the object's whole life.
		/// </summary>
		private readonly Func<InspectorRssiGraphsIntervalType> m_GetInterval;
		private readonly Action<InspectorRssiGraphsIntervalType> m_SetInterval;
		private readonly Func<bool> m_GetAutoscroll;
		private readonly Action<bool> m_SetAutoscroll;
		private readonly Func<bool> m_GetVisibility;
		private readonly Action<bool> m_SetVisibility;
		private readonly Func<BandType, bool> m_GetBandVisibility;
		private readonly Action<BandType, bool> m_SetBandVisibility;
		private readonly Func<SortingRule<InspectorSortingType>> m_GetSortingRule;
		private readonly Action<SortingRule<InspectorSortingType>> m_SetSortingRule;
		private readonly Func<BandType, bool> m_GetInactiveNetworksVisibility;
		private readonly Action<BandType, bool> m_SetInactiveNetworksVisibility;
		private readonly Func<GridLength> m_GetSidePanelWidth;
		private readonly Action<GridLength> m_SetSidePanelWidth;
		/// <summary>
		/// These three pairs take the column's property name as a string key and are shared by
		/// every column property of their kind, unlike the single-purpose pairs above.
		/// </summary>
		private readonly Func<string, bool> m_GetColumnVisibility;
		private readonly Action<string, bool> m_SetColumnVisibility;
		private readonly Func<string, DataGridLength> m_GetColumnWidth;
		private readonly Action<string, DataGridLength> m_SetColumnWidth;
		private readonly Func<string, int> m_GetColumnIndex;
		private readonly Action<string, int> m_SetColumnIndex;

		/// <summary>
		/// Binds every delegate to one AppSettings instance, which is also the event source. The
		/// lambdas capture settings, so later reads and writes go to that instance. A null settings
		/// is rejected by the source check in the chained constructor, because the same reference
		/// is passed as source.
		/// </summary>
		public InspectorDisplaySettings(AppSettings settings) : this(settings, () => settings.InspectorRssiGraphsIntervalTypeCurrent, value => settings.InspectorRssiGraphsIntervalTypeCurrent = value,
 () => settings.IsRssiGraphsAutoscrollEnabled, value => settings.IsRssiGraphsAutoscrollEnabled = value,
 () => settings.IsRssiGraphsVisible, value => settings.IsRssiGraphsVisible = value,
 band => GetBandVisibility(settings, band), (band, value) => SetBandVisibility(settings, band, value),
 () => settings.InspectorSortingRuleCurrent, value => settings.InspectorSortingRuleCurrent = value,
 band => GetInactiveNetworksVisibility(settings, band), (band, value) => SetInactiveNetworksVisibility(settings, band, value),
 () => settings.InspectorSidePanelWidth, value => settings.InspectorSidePanelWidth = value,
 propertyName => (bool)settings[propertyName], (propertyName, value) => settings[propertyName] = value,
 propertyName => (DataGridLength)settings[propertyName], (propertyName, value) => settings[propertyName] = value,
 propertyName => (int)settings[propertyName], (propertyName, value) => settings[propertyName] = value)
		{ }

		/// <summary>
		/// General constructor for any change-notifying source paired with matching accessors.
		/// Every parameter is required, and the delegates do not have to touch the source object at
		/// all.
		/// </summary>
		[SuppressMessage("Minor Code Smell", "S107:Methods should not have too many parameters", Justification = "A constructor receiving all the dependency objects")]
		public InspectorDisplaySettings(INotifyPropertyChanged source,
			Func<InspectorRssiGraphsIntervalType> getInterval, Action<InspectorRssiGraphsIntervalType> setInterval,
			Func<bool> getAutoscroll, Action<bool> setAutoscroll,
			Func<bool> getVisibility, Action<bool> setVisibility,
			Func<BandType, bool> getBandVisibility, Action<BandType, bool> setBandVisibility,
			Func<SortingRule<InspectorSortingType>> getSortingRule, Action<SortingRule<InspectorSortingType>> setSortingRule,
			Func<BandType, bool> getInactiveNetworksVisibility, Action<BandType, bool> setInactiveNetworksVisibility,
			Func<GridLength> getSidePanelWidth, Action<GridLength> setSidePanelWidth,
			Func<string, bool> getColumnVisibility, Action<string, bool> setColumnVisibility,
			Func<string, DataGridLength> getColumnWidth, Action<string, DataGridLength> setColumnWidth,
			Func<string, int> getColumnIndex, Action<string, int> setColumnIndex)
		{
			// Checks run in parameter order, so when several arguments are null, only the first
			// one in declaration order is named in the ParameterException.
			if (source is null)
				throw new ParameterException(nameof(source), source);
			if (getInterval is null)
				throw new ParameterException(nameof(getInterval), getInterval);
			if (setInterval is null)
				throw new ParameterException(nameof(setInterval), setInterval);
			if (getAutoscroll is null)
				throw new ParameterException(nameof(getAutoscroll), getAutoscroll);
			if (setAutoscroll is null)
				throw new ParameterException(nameof(setAutoscroll), setAutoscroll);
			if (getVisibility is null)
				throw new ParameterException(nameof(getVisibility), getVisibility);
			if (setVisibility is null)
				throw new ParameterException(nameof(setVisibility), setVisibility);
			if (getBandVisibility is null)
				throw new ParameterException(nameof(getBandVisibility), getBandVisibility);
			if (setBandVisibility is null)
				throw new ParameterException(nameof(setBandVisibility), setBandVisibility);
			if (getSortingRule is null)
				throw new ParameterException(nameof(getSortingRule), getSortingRule);
			if (setSortingRule is null)
				throw new ParameterException(nameof(setSortingRule), setSortingRule);
			if (getInactiveNetworksVisibility is null)
				throw new ParameterException(nameof(getInactiveNetworksVisibility), getInactiveNetworksVisibility);
			if (setInactiveNetworksVisibility is null)
				throw new ParameterException(nameof(setInactiveNetworksVisibility), setInactiveNetworksVisibility);
			if (getSidePanelWidth is null)
				throw new ParameterException(nameof(getSidePanelWidth), getSidePanelWidth);
			if (setSidePanelWidth is null)
				throw new ParameterException(nameof(setSidePanelWidth), setSidePanelWidth);
			if (getColumnVisibility is null)
				throw new ParameterException(nameof(getColumnVisibility), getColumnVisibility);
			if (setColumnVisibility is null)
				throw new ParameterException(nameof(setColumnVisibility), setColumnVisibility);
			if (getColumnWidth is null)
				throw new ParameterException(nameof(getColumnWidth), getColumnWidth);
			if (setColumnWidth is null)
				throw new ParameterException(nameof(setColumnWidth), setColumnWidth);
			if (getColumnIndex is null)
				throw new ParameterException(nameof(getColumnIndex), getColumnIndex);
			if (setColumnIndex is null)
				throw new ParameterException(nameof(setColumnIndex), setColumnIndex);

			// Fields are assigned only after every check has passed; if any check throws, the
			// constructor exits before any assignment.
			m_Source = source;
			m_GetInterval = getInterval; m_SetInterval = setInterval;
			m_GetAutoscroll = getAutoscroll; m_SetAutoscroll = setAutoscroll;
			m_GetVisibility = getVisibility; m_SetVisibility = setVisibility;
			m_GetBandVisibility = getBandVisibility; m_SetBandVisibility = setBandVisibility;
			m_GetSortingRule = getSortingRule; m_SetSortingRule = setSortingRule;
			m_GetInactiveNetworksVisibility = getInactiveNetworksVisibility; m_SetInactiveNetworksVisibility = setInactiveNetworksVisibility;
			m_GetSidePanelWidth = getSidePanelWidth; m_SetSidePanelWidth = setSidePanelWidth;
			m_GetColumnVisibility = getColumnVisibility; m_SetColumnVisibility = setColumnVisibility;
			m_GetColumnWidth = getColumnWidth; m_SetColumnWidth = setColumnWidth;
			m_GetColumnIndex = getColumnIndex; m_SetColumnIndex = setColumnIndex;
		}

		/// <summary>
		/// Maps a BandType to the matching AppSettings inactive-network property. Any value other
		/// than Band24, Band5 or Band6 throws ParameterException rather than falling back to a
		/// default.
		/// </summary>
		private static bool GetInactiveNetworksVisibility(AppSettings settings, BandType band) => band switch
		{
			BandType.Band24 => settings.IsBand2GraphsInactiveNetworksVisible,
			BandType.Band5 => settings.IsBand5GraphsInactiveNetworksVisible,
			BandType.Band6 => settings.IsBand6GraphsInactiveNetworksVisible,
			_ => throw new ParameterException(nameof(band), band)
		};
		/// <summary>
		/// Write counterpart of the mapping above, with the same three cases and the same exception
		/// for any other band.
		/// </summary>
		private static void SetInactiveNetworksVisibility(AppSettings settings, BandType band, bool value)
		{
			switch (band)
			{
				case BandType.Band24: settings.IsBand2GraphsInactiveNetworksVisible = value; break;
				case BandType.Band5: settings.IsBand5GraphsInactiveNetworksVisible = value; break;
				case BandType.Band6: settings.IsBand6GraphsInactiveNetworksVisible = value; break;
				default: throw new ParameterException(nameof(band), band);
			}
		}

		/// <summary>
		/// Read side of per-band graph visibility. For example, reading IsBand5GraphsVisible calls
		/// m_GetBandVisibility(BandType.Band5), which lands here and returns
		/// settings.IsBand5GraphsVisible.
		/// </summary>
		private static bool GetBandVisibility(AppSettings settings, BandType band) => band switch
		{
			BandType.Band24 => settings.IsBand2GraphsVisible,
			BandType.Band5 => settings.IsBand5GraphsVisible,
			BandType.Band6 => settings.IsBand6GraphsVisible,
			_ => throw new ParameterException(nameof(band), band)
		};
		/// <summary>
		/// Write side of per-band graph visibility. Setting IsBand6GraphsVisible to false ends up
		/// assigning settings.IsBand6GraphsVisible = false, and an unmapped band throws before
		/// anything is written.
		/// </summary>
		private static void SetBandVisibility(AppSettings settings, BandType band, bool isVisible)
		{
			switch (band)
			{
				case BandType.Band24: settings.IsBand2GraphsVisible = isVisible; break;
				case BandType.Band5: settings.IsBand5GraphsVisible = isVisible; break;
				case BandType.Band6: settings.IsBand6GraphsVisible = isVisible; break;
				default: throw new ParameterException(nameof(band), band);
			}
		}
	}
}
