/*
 * Heatmap view code-behind. It keeps keyboard focus on the map view, sizes a label and a
 * collapsible explorer column, and closes settings panels when a click lands outside them. Focus
 * requests from a ProjectViewModel data context are subscribed on Loaded and dropped on Unloaded.
 * Across DataContext changes the handler is moved only while the control is loaded, so no handler
 * stays attached while it is unloaded. The position popover gives focus to its content when it
 * opens, and gives focus back to the map when it closes, re-enabling the map tool's popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.ViewModels.Planning;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Predictive snapshot heatmap user control.
    /// </summary>
    public partial class PredictiveSnapshotHeatmapUserControl
    {
        /// <summary>
        /// Holds the explorer column width while the column is hidden, so the width can be
        /// restored. It starts at 400 pixels.
        /// </summary>
        private GridLength m_ZonesAndSnapshotsExplorerGridLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveSnapshotHeatmapUserControl"/> class.
        /// </summary>
        public PredictiveSnapshotHeatmapUserControl()
        {
            InitializeComponent();
            m_ZonesAndSnapshotsExplorerGridLength = new GridLength(400, GridUnitType.Pixel);

            Loaded += Control_Loaded;
            Unloaded += Control_Unloaded;
            DataContextChanged += Control_DataContextChanged;
        }

        private void Control_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Skipped while not loaded, because Control_Loaded subscribes to whatever context is
            // current at that point, and subscribing here too would attach the handler twice.
            if (IsLoaded)
            {
                if (e.OldValue is ProjectViewModel oldValue)
                {
                    UnsubscribeToRequest(oldValue);
                }

                if (e.NewValue is ProjectViewModel newValue)
                {
                    SubscribeToRequest(newValue);
                }
            }
        }

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            SubscribeToRequest(DataContext as ProjectViewModel);
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            UnsubscribeToRequest(DataContext as ProjectViewModel);
        }

        private void SubscribeToRequest(ProjectViewModel projectViewModel)
        {
            if (projectViewModel != null)
            {
                projectViewModel.RequestFocus += ViewModel_RequestFocus;
            }
        }

        private void UnsubscribeToRequest(ProjectViewModel projectViewModel)
        {
            if (projectViewModel != null)
            {
                projectViewModel.RequestFocus -= ViewModel_RequestFocus;
            }
        }

        private void ViewModel_RequestFocus(object sender, EventArgs e)
        {
            // Queued at Input priority rather than run directly, so focus moves only after
            // higher-priority work already on the dispatcher, such as layout and render, has run.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() => Keyboard.Focus(MapViewPredictive)));
        }

        private void MapViewPredictive_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue is bool value && value)
            {
                Keyboard.Focus(MapViewPredictive);
            }
        }

        private void AlignLevelsPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue is bool value && value)
            {
                Keyboard.Focus(MapViewPredictive);
            }
        }

        private void AlignLevelsPanel_LayoutUpdated(object sender, EventArgs args)
        {
            if (AlignLevelsPanel.IsVisible)
            {
                double sum = 0;
                // The first and last columns are skipped. With five columns, widths 1 to 3 are
                // summed.
                for (int i = 1; i < AlignLevelsPanel.ColumnDefinitions.Count - 1; i++)
                {
                    sum += AlignLevelsPanel.ColumnDefinitions[i].ActualWidth;
                }

                // Example: if column 2 of MainGrid is 600 wide and the summed columns are 150 and
                // 200, the label may be at most 250 wide. Math.Max keeps the result at 0 when the
                // summed columns are wider.
                double width = MainGrid.ColumnDefinitions[2].ActualWidth;

                AlignLevelsLabelText.MaxWidth = Math.Max(0, width - sum);
            }
        }

        private void ZonesAndSnapshotsExplorerGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is Grid)
            {
                // When shown, the column gets back its saved width and its 250 minimum.
                if ((sender as Grid).IsVisible)
                {
                    MainGrid.ColumnDefinitions[0].Width = m_ZonesAndSnapshotsExplorerGridLength;
                    MainGrid.ColumnDefinitions[0].MinWidth = 250;
                }
                else
                {
                    // When hidden, the current width is saved, since the user may have resized it.
                    // MinWidth is cleared before the width is set to 0, because a 250 minimum
                    // would otherwise keep the column open.
                    m_ZonesAndSnapshotsExplorerGridLength = MainGrid.ColumnDefinitions[0].Width;
                    MainGrid.ColumnDefinitions[0].MinWidth = 0;
                    MainGrid.ColumnDefinitions[0].Width = new GridLength(0);
                }
            }
        }

        private void PositionHeatmapPopOver_Opened(object sender, EventArgs args)
        {
            if (sender is PopOver)
            {
                // Focus goes to the popover content, so keys such as Escape reach
                // PositionHeatmapPopOver_KeyDown.
                Keyboard.Focus((sender as PopOver).Child);
            }
        }

        private void PositionHeatmapPopOver_Closed(object sender, EventArgs args)
        {
            Keyboard.Focus(MapViewPredictive);

            // Once the popover is gone, the map tool may open its popup again. The Escape path
            // does the same.
            if (MapViewPredictive.Tool is MapViewVisualizationTool mapViewVisualizationTool)
            {
                mapViewVisualizationTool.IsEnabledOpenPopup = true;
            }
        }

        private void PositionHeatmapPopOver_KeyDown(object sender, KeyEventArgs args)
        {
            if (sender is System.Windows.Controls.Primitives.Popup popup && popup.IsOpen)
            {
                if (args.Key == Key.Escape)
                {
                    // Setting IsOpen to false also raises Closed, which puts focus back on the
                    // map.
                    popup.IsOpen = false;

                    if (MapViewPredictive.Tool is MapViewVisualizationTool mapViewVisualizationTool)
                    {
                        mapViewVisualizationTool.IsEnabledOpenPopup = true;
                    }
                }
            }
        }

        private void MapViewPredictive_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            Keyboard.Focus(MapViewPredictive);
        }

        private void SettingsOverlay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click on the overlay closes both settings panels.
            if (DataContext is ProjectViewModel projectViewModel)
            {
                projectViewModel.IsSettingsPanelOpen = false;
                projectViewModel.IsPreviewHeatmapSettingsPanelOpen = false;
            }
        }

        private void SettingsPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it from bubbling to ancestor MouseLeftButtonDown
            // handlers.
            e.Handled = true;
        }

        private void MainGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is ProjectViewModel projectViewModel)
            {
                // This preview handler runs before the toggle buttons see the click. Skipping them
                // leaves the toggling to the buttons, rather than closing a panel here and letting
                // the same click reopen it.
                if (!TopSettingsToggleButton.IsMouseOver && !LegendToggleButton.IsMouseOver)
                {
                    // A panel closes only if it is visible and the click falls outside it.
                    if (HeatmapSettingsPanel.Visibility == Visibility.Visible && !HeatmapSettingsPanel.IsMouseOver)
                    {
                        projectViewModel.IsSettingsPanelOpen = false;
                    }

                    if (PreviewHeatmapSettingsPanel.Visibility == Visibility.Visible && !PreviewHeatmapSettingsPanel.IsMouseOver)
                    {
                        projectViewModel.IsPreviewHeatmapSettingsPanelOpen = false;
                    }
                }
            }
        }

        private void PreviewLegend_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is ProjectViewModel projectViewModel)
            {
                projectViewModel.IsSettingsPanelOpen = false;
                // Only one panel is open at a time: the other settings panel is closed, and this
                // one is toggled.
                projectViewModel.IsPreviewHeatmapSettingsPanelOpen = !projectViewModel.IsPreviewHeatmapSettingsPanelOpen;
            }
        }
    }
}
