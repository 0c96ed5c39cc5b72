/*
 * Keeps the display order of a data grid's columns and a set of per-column index settings in step,
 * in both directions. The constructor ties each column to a settings property by its position in
 * the grid's Columns collection, applies the saved order, and only then subscribes to grid
 * reorders and settings changes. A grid reorder writes the moved column's display index to its
 * setting. A settings change moves the matching column and then writes every column's index back.
 * A shared updating flag makes each side ignore the echo of its own writes, and disposing
 * unsubscribes both handlers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LorlaTo.Configuration;

namespace LorlaTo.Controls
{
	/// <summary>
	/// Synchronizes the display order of DataGrid columns with persisted settings.
	/// </summary>
	public sealed class InspectorColumnOrderAdapter : IDisposable
	{
		/// <summary>
		/// Set by Dispose; both handlers check it, so an event that still arrives after disposal
		/// does nothing.
		/// </summary>
		private bool m_IsDisposed;
		/// <summary>
		/// True while this class is writing to the grid or the settings; both handlers return early
		/// while it is set, so a grid change that writes a setting does not move the grid again.
		/// </summary>
		private bool m_IsUpdating;
		private readonly DataGrid m_Grid;
		/// <summary>
		/// Snapshot of the grid's columns in collection order. Position i here, in s_PropertyNames,
		/// in m_GetIndices and in m_SetIndices all refer to the same column, so the four arrays
		/// must keep the same order.
		/// </summary>
		private readonly DataGridColumn[] m_Columns;
		private readonly IInspectorDisplaySettings m_Settings;
		private readonly Func<int>[] m_GetIndices;
		private readonly Action<int>[] m_SetIndices;

		private static readonly string[] s_PropertyNames =
		[
			nameof(IInspectorDisplaySettings.ColSsidIndex),
			nameof(IInspectorDisplaySettings.ColBssidIndex),
			nameof(IInspectorDisplaySettings.ColAliasIndex),
			nameof(IInspectorDisplaySettings.ColRssiGraphIndex),
			nameof(IInspectorDisplaySettings.ColChannelIndex),
			nameof(IInspectorDisplaySettings.ColFrequencyIndex),
			nameof(IInspectorDisplaySettings.ColChannelWidthIndex),
			nameof(IInspectorDisplaySettings.ColBandIndex),
			nameof(IInspectorDisplaySettings.ColSecurityIndex),
			nameof(IInspectorDisplaySettings.ColVendorIndex),
			nameof(IInspectorDisplaySettings.ColTypeIndex),
			nameof(IInspectorDisplaySettings.ColPhyTypesIndex),
			nameof(IInspectorDisplaySettings.ColRssiLevelIndex),
			nameof(IInspectorDisplaySettings.ColRssiIndex),
			nameof(IInspectorDisplaySettings.ColRssiPercentageIndex),
			nameof(IInspectorDisplaySettings.ColRssiAverageIndex),
			nameof(IInspectorDisplaySettings.ColRssiMaxIndex),
			nameof(IInspectorDisplaySettings.ColRssiMinIndex),
			nameof(IInspectorDisplaySettings.ColTimeIndex)
		];

		/// <summary>
		/// Initializes a new instance of the <see cref="InspectorColumnOrderAdapter"/> class.
		/// </summary>
		/// <param name="grid">The data grid whose columns are synchronized with persisted settings.</param>
		/// <param name="settings">The settings that store the desired column order for the grid.</param>
		public InspectorColumnOrderAdapter(DataGrid grid, IInspectorDisplaySettings settings)
		{
			if (grid == null)
				throw new BaseFramework.Exceptions.ParameterException(nameof(grid), grid);

			if (settings == null)
				throw new BaseFramework.Exceptions.ParameterException(nameof(settings), settings);

			// Each column needs exactly one settings property, so the grid must have exactly as
			// many columns as there are names (19).
			if (grid.Columns.Count != s_PropertyNames.Length)
				throw new BaseFramework.Exceptions.ParameterException(nameof(grid), grid.Columns.Count);

			m_IsDisposed = false;
			m_IsUpdating = false;
			m_Grid = grid;
			m_Columns = [.. grid.Columns];
			m_Settings = settings;
			m_GetIndices =
			[
				() => settings.ColSsidIndex,
				() => settings.ColBssidIndex,
				() => settings.ColAliasIndex,
				() => settings.ColRssiGraphIndex,
				() => settings.ColChannelIndex,
				() => settings.ColFrequencyIndex,
				() => settings.ColChannelWidthIndex,
				() => settings.ColBandIndex,
				() => settings.ColSecurityIndex,
				() => settings.ColVendorIndex,
				() => settings.ColTypeIndex,
				() => settings.ColPhyTypesIndex,
				() => settings.ColRssiLevelIndex,
				() => settings.ColRssiIndex,
				() => settings.ColRssiPercentageIndex,
				() => settings.ColRssiAverageIndex,
				() => settings.ColRssiMaxIndex,
				() => settings.ColRssiMinIndex,
				() => settings.ColTimeIndex
			];
			m_SetIndices =
			[
				value => settings.ColSsidIndex = value,
				value => settings.ColBssidIndex = value,
				value => settings.ColAliasIndex = value,
				value => settings.ColRssiGraphIndex = value,
				value => settings.ColChannelIndex = value,
				value => settings.ColFrequencyIndex = value,
				value => settings.ColChannelWidthIndex = value,
				value => settings.ColBandIndex = value,
				value => settings.ColSecurityIndex = value,
				value => settings.ColVendorIndex = value,
				value => settings.ColTypeIndex = value,
				value => settings.ColPhyTypesIndex = value,
				value => settings.ColRssiLevelIndex = value,
				value => settings.ColRssiIndex = value,
				value => settings.ColRssiPercentageIndex = value,
				value => settings.ColRssiAverageIndex = value,
				value => settings.ColRssiMaxIndex = value,
				value => settings.ColRssiMinIndex = value,
				value => settings.ColTimeIndex = value
			];
			// Runs before the handlers are attached, so the DisplayIndex changes it makes are not
			// written back to the settings.
			ApplySavedOrder(); // Restore saved DataGrid column display order.
			m_Grid.ColumnDisplayIndexChanged += Grid_ColumnDisplayIndexChanged;
			m_Settings.PropertyChanged += Settings_PropertyChanged;
		}

		/// <inheritdoc />
		public void Dispose()
		{
			// Repeated calls unsubscribe only once.
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;
				m_Grid.ColumnDisplayIndexChanged -= Grid_ColumnDisplayIndexChanged;
				m_Settings.PropertyChanged -= Settings_PropertyChanged;
			}
		}

		/// <summary>
		/// Applies the order saved in settings without writing settings back.
		/// </summary>
		private void ApplySavedOrder()
		{
			int[] _indices = [.. m_GetIndices.Select(getIndex => getIndex())];
			int[] _sortedIndices = [.. _indices.OrderBy(index => index)];

			// The saved indices are used only when, once sorted, they are exactly 0 to n-1, with
			// each display position taken once. Duplicates, gaps or out-of-range values leave the
			// grid as it is.
			if (!_sortedIndices.SequenceEqual(Enumerable.Range(0, m_Columns.Length)))
				return; // Ignore invalid saved order and keep the current grid order.

			m_IsUpdating = true;
			try
			{
				// Columns are placed from display position 0 upward. For saved indices [2, 0, 1],
				// column 1 goes to 0, column 2 goes to 1 and column 0 goes to 2. Setting a
				// DisplayIndex shifts other columns, but each move only pushes columns not yet
				// placed, so the earlier positions hold.
				for (int _displayIndex = 0; _displayIndex < _indices.Length; _displayIndex++)
				{
					int _columnIndex = Array.IndexOf(_indices, _displayIndex);
					m_Columns[_columnIndex].DisplayIndex = _displayIndex;
				}
			}
			finally
			{
				m_IsUpdating = false;
			}
		}

		private void Grid_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs args)
		{
			if (m_IsDisposed || m_IsUpdating)
				return; // Ignore reentrant grid/settings updates.

			// The column's position in the snapshot picks which setting to write. A column not in
			// the snapshot gives -1 and is skipped.
			int _columnIndex = Array.IndexOf(m_Columns, args.Column);
			if (_columnIndex >= 0)
			{
				m_IsUpdating = true;
				try
				{
					m_SetIndices[_columnIndex](args.Column.DisplayIndex);
				}
				finally
				{
					m_IsUpdating = false;
				}
			}
		}

		private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (m_IsDisposed || m_IsUpdating)
				return; // Ignore reentrant grid/settings updates.

			int _propertyIndex = Array.IndexOf(s_PropertyNames, args.PropertyName);
			// A null or empty name means any property may have changed, so the whole saved order
			// is read and applied again.
			if (string.IsNullOrEmpty(args.PropertyName))
			{
				ApplySavedOrder(); // Re-read all backing properties after PropertyChanged(null).
				return;
			}

			if (_propertyIndex >= 0)
			{
				m_IsUpdating = true;
				try
				{
					// Moving one column shifts others in the grid, so every column's current
					// display index is then written back to keep the settings matching the grid.
					// For example, setting column 3's index to 0 moves the columns that were at 0
					// to 2 one place right.
					m_Columns[_propertyIndex].DisplayIndex = m_GetIndices[_propertyIndex]();
					for (int _columnIndex = 0; _columnIndex < m_Columns.Length; _columnIndex++)
						m_SetIndices[_columnIndex](m_Columns[_columnIndex].DisplayIndex);
				}
				finally
				{
					m_IsUpdating = false;
				}
			}
		}
	}
}
