/*
 * Code-behind for a survey project page. It keeps the page's RequestFocus event subscribed only
 * while the control is loaded, moving the handler when the DataContext changes, and answers that
 * event by giving MapView keyboard focus. It also collapses MainGrid's first column when a grid is
 * hidden, remembering the width so it can be restored. A mouse press outside the heatmap settings
 * panel and its two toggle buttons closes that panel.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using LorlaTo.ViewModels.Survey;

namespace LorlaTo.Views.Survey
{
    public partial class SurveyProjectPageUserControl
    {
        /// <summary>
        /// Width of MainGrid's first column, saved while the column is collapsed. It starts at 400
        /// pixels, so the first showing uses 400.
        /// </summary>
        GridLength m_ZonesAndSnapshotsExplorerGridLength;

        public SurveyProjectPageUserControl()
        {
            InitializeComponent();
            m_ZonesAndSnapshotsExplorerGridLength = new GridLength(400, GridUnitType.Pixel);
            Loaded += Control_Loaded;
            Unloaded += Control_Unloaded;
            DataContextChanged += Control_DataContextChanged;
        }

        void Control_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Before loading, nothing is moved, because Control_Loaded subscribes to whatever
            // DataContext is current then. Subscribing here as well would attach the handler
            // twice.
            if (IsLoaded)
            {
                var oldValue = e.OldValue as SurveyProjectPage;
                if (oldValue != null)
                {
                    UnsubscribeToRequest(oldValue);
                }

                var newValue = e.NewValue as SurveyProjectPage;
                if (newValue != null)
                {
                    SubscribeToRequest(newValue);
                }
            }
        }

        void Control_Loaded(object sender, RoutedEventArgs e)
        {
            SubscribeToRequest(DataContext as SurveyProjectPage);
        }

        void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching on unload stops the view model's event from reaching a control that is no
            // longer shown.
            UnsubscribeToRequest(DataContext as SurveyProjectPage);
        }

        private void SubscribeToRequest(SurveyProjectPage projectViewModel)
        {
            if (projectViewModel != null)
            {
                projectViewModel.RequestFocus += ViewModel_RequestFocus;
            }
        }

        private void UnsubscribeToRequest(SurveyProjectPage projectViewModel)
        {
            if (projectViewModel != null)
            {
                projectViewModel.RequestFocus -= ViewModel_RequestFocus;
            }
        }
        void ViewModel_RequestFocus(object sender, EventArgs e)
        {
            // Queued at Input priority so focus moves after the current work and any
            // higher-priority queued work, not inside the raising call.
            Dispatcher.BeginInvoke(
                    DispatcherPriority.Input,
                    new Action(
                        () =>
                            {
                                Keyboard.Focus(MapView);
                            }
                        )
                );
        }

        void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var grid = sender as Grid;
            if (grid != null)
            {
                if (grid.IsVisible)
                {
                    // Restores the saved width. The 250 minimum keeps the column from being
                    // dragged narrower while it is shown.
                    MainGrid.ColumnDefinitions[0].Width = m_ZonesAndSnapshotsExplorerGridLength;
                    MainGrid.ColumnDefinitions[0].MinWidth = 250d;
                }
                else
                {
                    // Saves the width first, then clears MinWidth before zeroing Width, since a
                    // 250 minimum would keep the column visible. For example, a column dragged to
                    // 320 is hidden, then comes back at 320.
                    m_ZonesAndSnapshotsExplorerGridLength = MainGrid.ColumnDefinitions[0].Width;
                    MainGrid.ColumnDefinitions[0].MinWidth = 0d;
                    MainGrid.ColumnDefinitions[0].Width = new GridLength(0);
                }
            }
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press on the panel itself or on either toggle button leaves the panel open.
            if (HeatmapSettingsPanel.Visibility == Visibility.Visible && !HeatmapSettingsPanel.IsMouseOver && !TopSettingsToggleButton.IsMouseOver && !LegendToggleButton.IsMouseOver)
            {
                var viewModel = DataContext as SurveyProjectPage;
                if (viewModel != null)
                {
                    viewModel.Project.IsSettingsPanelOpen = false;
                }
            }
        }
    }
}
