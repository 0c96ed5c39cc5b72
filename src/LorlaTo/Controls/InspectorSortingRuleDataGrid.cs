using System.Windows;
using System.Windows.Controls;
using BaseFramework.Controls;
using LorlaTo.Configuration;
using LorlaTo.ViewModels;

namespace LorlaTo.Controls
{
	/// <summary>
	/// Inspector-specific sortable DataGrid with client-only sort commands.
	/// </summary>
	public class InspectorSortingRuleDataGrid : SortingRuleDataGrid<InspectorSortingType>
	{
		/// <summary>
		/// Identifies the caller-owned settings dependency property.
		/// </summary>
		public static readonly DependencyProperty ColumnOrderSettingsProperty = DependencyProperty.Register(
			nameof(ColumnOrderSettings),
			typeof(IInspectorDisplaySettings),
			typeof(InspectorSortingRuleDataGrid),
			new PropertyMetadata(
				null,
				new PropertyChangedCallback(ColumnOrderSettings_Changed)
			)
		);
		private bool m_IsColumnOrderActive;
		private InspectorColumnOrderAdapter m_ColumnOrderAdapter;

		/// <summary>
		/// Gets or sets the inspector display settings that persist DataGrid column order.
		/// </summary>
		public IInspectorDisplaySettings ColumnOrderSettings
		{
			get { return (IInspectorDisplaySettings)GetValue(ColumnOrderSettingsProperty); }
			set { SetValue(ColumnOrderSettingsProperty, value); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InspectorSortingRuleDataGrid"/> class.
		/// </summary>
		public InspectorSortingRuleDataGrid()
		{
			m_IsColumnOrderActive = false;
			m_ColumnOrderAdapter = null;
			Loaded += Grid_Loaded;
			Unloaded += Grid_Unloaded;
		}

		/// <inheritdoc />
		protected override void OnSorting(DataGridSortingEventArgs args)
		{
			base.OnSorting(args);
			Focus(); // Keep keyboard focus in the grid after header clicks.
		}

		/// <summary>
		/// Updates the column order adapter state.
		/// </summary>
		private void UpdateColumnOrderAdapter()
		{
			if (m_IsColumnOrderActive)
			{
				// Any previous adapter is disposed first so the old settings no longer drive this
				// grid.
				m_ColumnOrderAdapter?.Dispose();
				m_ColumnOrderAdapter = null;
				if (ColumnOrderSettings != null)
					m_ColumnOrderAdapter = new InspectorColumnOrderAdapter(this, ColumnOrderSettings);
				else
					for (int _DisplayIndex = 0; _DisplayIndex < Columns.Count; _DisplayIndex++)
						Columns[_DisplayIndex].DisplayIndex = _DisplayIndex;
			}
		}

		/// <summary>
		/// Activates the column order adapter when the host settings change.
		/// </summary>
		private static void ColumnOrderSettings_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			((InspectorSortingRuleDataGrid)sender).UpdateColumnOrderAdapter();
		}

		private void Grid_Loaded(object sender, RoutedEventArgs args)
		{
			// Loaded may fire more than once, so the adapter is built only on the first load after
			// an unload.
			if (!m_IsColumnOrderActive)
			{
				m_IsColumnOrderActive = true;
				UpdateColumnOrderAdapter();
			}
		}

		private void Grid_Unloaded(object sender, RoutedEventArgs args)
		{
			m_IsColumnOrderActive = false;
			// Unloading detaches the adapter so it holds no handlers on the grid or settings while
			// the grid is off screen.
			m_ColumnOrderAdapter?.Dispose();
			m_ColumnOrderAdapter = null;
		}
	}
}
