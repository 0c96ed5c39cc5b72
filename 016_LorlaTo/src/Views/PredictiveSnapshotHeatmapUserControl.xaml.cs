/*
 * Code-behind for the predictive heatmap view that collapses and restores the explorer column as
 * the explorer's visibility changes. It also moves keyboard focus between the map and a position
 * popover. When the popover closes, by any route or by Escape, focus returns to the map and the
 * map tool may open popups again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorlaTo.Views.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PredictiveSnapshotHeatmapUserControl.xaml
    /// </summary>
    public partial class PredictiveSnapshotHeatmapUserControl : UserControl
    {
        public PredictiveSnapshotHeatmapUserControl()
        {
            InitializeComponent();

            // Initial width the explorer column gets the first time the explorer becomes visible,
            // before any width has been saved.
            this.m_ZonesAndSnapshotsExplorerGridLength = new GridLength(400, GridUnitType.Pixel);
        }


        /// <summary>
        /// Width of column 0 saved when the explorer hides and restored when it reappears.
        /// </summary>
        private GridLength m_ZonesAndSnapshotsExplorerGridLength;

                
        #region Event Handlers

        private void ZonesAndSnapshotsExplorerGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            Grid grid = sender as Grid;
            if (grid != null)
            {
                if (grid.IsVisible == true)
                {
                    // The saved width is restored with a 200-pixel minimum, so a width below 200
                    // is shown as 200.
                    this.MainGrid.ColumnDefinitions[0].Width = this.m_ZonesAndSnapshotsExplorerGridLength;
                    this.MainGrid.ColumnDefinitions[0].MinWidth = 200;
                }
                else
                {
                    // The width is saved before it is set to zero; for example, after the user
                    // drags the column to 350 pixels, hiding saves 350 and showing restores 350.
                    this.m_ZonesAndSnapshotsExplorerGridLength = this.MainGrid.ColumnDefinitions[0].Width;
                    // MinWidth is cleared first, because with a minimum of 200 still set the zero
                    // width would display as 200 pixels.
                    this.MainGrid.ColumnDefinitions[0].MinWidth = 0;
                    this.MainGrid.ColumnDefinitions[0].Width = new GridLength(0);
                }
            }
        }

        private void PositionHeatmapPopOver_Opened(object sender, System.EventArgs args)
        {
            PopOver popOver = sender as PopOver;
            if (popOver != null)
            {
                // The popover's child takes keyboard focus so that keys such as Escape reach the
                // popover rather than the map.
                Keyboard.Focus(popOver.Child);
            }
        }

        private void PositionHeatmapPopOver_Closed(object sender, System.EventArgs args)
        {
            // Focus goes back to the map and the tool may open a popup again.
            Keyboard.Focus(this.MapViewPredictive);

            MapViewVisualizationTool visualizationTool = this.MapViewPredictive.Tool as MapViewVisualizationTool;
            if (visualizationTool != null)
            {
                visualizationTool.IsEnabledOpenPopup = true;
            }
        }

        private void PositionHeatmapPopOver_KeyDown(object sender, KeyEventArgs args)
        {
            System.Windows.Controls.Primitives.Popup popup = sender as System.Windows.Controls.Primitives.Popup;
            // Escape counts only while the popup is open; the tool is re-enabled here as well as
            // in the Closed handler.
            if (popup != null && popup.IsOpen == true)
            {
                if (args.Key == Key.Escape)
                {
                    popup.IsOpen = false;

                    MapViewVisualizationTool visualizationTool = this.MapViewPredictive.Tool as MapViewVisualizationTool;
                    if (visualizationTool != null)
                    {
                        visualizationTool.IsEnabledOpenPopup = true;
                    }
                }
            }
        }

        private void MapViewPredictive_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // NewValue is boxed; if it is not a bool, the as cast yields null and the comparison
            // is false.
            bool? isVisible = args.NewValue as bool?;
            if (isVisible == true)
            {
                Keyboard.Focus(this.MapViewPredictive);
            }
        }

        private void MapViewPredictive_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            // Clicking the map takes keyboard focus from other controls such as the explorer or
            // the popover.
            Keyboard.Focus(this.MapViewPredictive);
        }

        #endregion
    }
}
