/*
 * Code-behind for a view that lists buildings, each with an inner reorderable list of zones and
 * floor overlaps, and keeps a single highlighted element on the ProjectViewModel's
 * BuildingAndZoneListViewModel. Once a ProjectViewModel is the DataContext and the control has
 * loaded, it scrolls the selected zone or floor container into view one time. Arrow, page, Return
 * and Space keys move the highlight through a building's elements and across to neighbouring
 * buildings, and mouse clicks set a single highlight or shift/ctrl multi-highlights. Reorder drags
 * save the scroll position at the start and restore it once, coordinated by m_Pos, m_PosRestored
 * and the read-only IsReordering property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using BaseFramework.Controls;
using LorlaTo.ViewModels.Planning;
using static System.Windows.Input.Keyboard;
using ReorderableListBox = BaseFramework.Controls.ReorderableListBox;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveBuildingAndZoneUserControl.xaml
    /// </summary>
    public partial class PredictiveBuildingAndZoneUserControl
    {
        /// <summary>
        /// Holding the key privately means only this class can set IsReordering, while
        /// IsReorderingProperty gives everyone read access.
        /// </summary>
        private static readonly DependencyPropertyKey s_IsReorderingPropertyKey;
        public static readonly DependencyProperty IsReorderingProperty;

        /// <summary>
        /// Gets a value indicating whether the control is in the process of reordering.
        /// Reordreing requires to restore the scroll position afterwards.
        /// </summary>
        public bool IsReordering
        {
            get { return (bool)GetValue(IsReorderingProperty); }
            private set { SetValue(s_IsReorderingPropertyKey, value); }
        }

        /// <summary>
        /// Registers IsReordering as a read-only property with default false, and takes the public
        /// property from the key so GetValue and SetValue refer to the same property.
        /// </summary>
        static PredictiveBuildingAndZoneUserControl()
        {
            PropertyMetadata defaultPropertyMetadata = new FrameworkPropertyMetadata(false);

            s_IsReorderingPropertyKey = DependencyProperty.RegisterReadOnly(
                "IsReordering", typeof(bool), typeof(PredictiveBuildingAndZoneUserControl),
                defaultPropertyMetadata);
            IsReorderingProperty = s_IsReorderingPropertyKey.DependencyProperty;
        }

        /// <summary>
        /// Scroll position saved when a reorder begins. It stays (-1, -1) until the first reorder.
        /// </summary>
        private Point m_Pos = new Point(-1, -1);

        /// <summary>
        /// Used when restoring the scroll view position to not restore it multiple times during reordering
        /// </summary>
        private bool m_PosRestored = true;

        /// <summary>
        /// Both DataContextChanged and Loaded lead to ScheduleScrollToFocusedZone, because either
        /// event can arrive first and the scroll needs both.
        /// </summary>
        public PredictiveBuildingAndZoneUserControl()
        {
            InitializeComponent();
            DataContextChanged += PredictiveBuildingAndZoneUserControl_DataContextChanged;
            Loaded += PredictiveBuildingAndZoneUserControl_Loaded;
        }

        #region Scroll To Highlighted Zone/Floor overlap on DataContextChange

        /// <summary>
        /// Set when a ProjectViewModel arrives and cleared only after a scroll has actually
        /// happened. If an attempt finds no containers, the flag stays set so a later Loaded can
        /// retry.
        /// </summary>
        private bool m_ScrollToFocusedZonePending = false;

        private void PredictiveBuildingAndZoneUserControl_DataContextChanged(
            object sender, DependencyPropertyChangedEventArgs args)
        {
            // Any other DataContext value leaves the flag as it is, so a pending scroll from an
            // earlier model is not cancelled.
            if (args.NewValue is ProjectViewModel)
            {
                this.m_ScrollToFocusedZonePending = true;
                ScheduleScrollToFocusedZone();
            }
        }

        private void PredictiveBuildingAndZoneUserControl_Loaded(object sender, RoutedEventArgs args)
        {
            ScheduleScrollToFocusedZone();
        }

        private void ScheduleScrollToFocusedZone()
        {
            // All three conditions must hold. If any is missing, nothing is queued, and the other
            // event handler tries again later.
            if (m_ScrollToFocusedZonePending
                && IsLoaded
                && DataContext is ProjectViewModel)
            {
                // ContextIdle runs after pending layout and render work, which gives the item
                // containers a chance to be generated first.
                Dispatcher.BeginInvoke(
                    DispatcherPriority.ContextIdle,
                    new Action(ScrollFocusedZoneIntoView));
            }
        }

        private void ScrollFocusedZoneIntoView()
        {
            // DataContextChanged and Loaded can each queue a call. The first call that succeeds
            // clears the flag, so any later queued call returns here.
            if (!m_ScrollToFocusedZonePending)
            {
                return;
            }

            // Walks from the selected building's container to its inner list box and then to that
            // box's selected zone or floor container. If any step yields null, the pending flag
            // stays set.
            if ((DataContext is ProjectViewModel projectModel)
                && (projectModel.BuildingAndZoneListViewModel?.HighlightedElement != null)
                && (BuildingsListBox.SelectedItem != null))
            {
                ReorderableListBox buildingBox
                    = BuildingsListBox.ItemContainerGenerator.ContainerFromItem(
                        BuildingsListBox.SelectedItem) is DependencyObject buildingContainer
                      ? Helpers.FindChild<ReorderableListBox>(buildingContainer)
                      : null;
                if (buildingBox?.SelectedItem != null)
                {
                    if (buildingBox.ItemContainerGenerator.ContainerFromItem(
                        buildingBox.SelectedItem) is UIElement zoneOrFloorContainer)
                    {
                        // Uses the same helper as the reorder handlers, but with a zero point in
                        // place of a saved position.
                        Helpers.RestoreScrollPosition(
                            zoneOrFloorContainer, new Point(0, 0));
                        m_ScrollToFocusedZonePending = false;
                    }
                }
            }
        }

        #endregion

        #region KeyNavigation

        /// <summary>
        /// Acts only when the sender is a ListBoxItem and the DataContext is a ProjectViewModel.
        /// Keys other than the six listed pass through unhandled.
        /// </summary>
        private void LevelZoneOverlapGrid_KeyDown(object sender, KeyEventArgs args)
        {
            if (!(sender is ListBoxItem) || !(DataContext is ProjectViewModel projectModel)) 
            {
                return;
            }

            ReorderableListBox currBuildingBox = null;

            switch (args.Key)
            {
                case Key.Return:
                case Key.Space:
                case Key.PageUp:
                case Key.PageDown:
                case Key.Up:
                case Key.Down:
                    currBuildingBox = Helpers.GetParent<ReorderableListBox>(sender as ListBoxItem, 1);
                    // Flattened, in-order list of the building's focusable elements, with each
                    // zone item followed by its overlap grid when the building is grouped.
                    List<FrameworkElement> subitems = BuildingBoxItemsList(currBuildingBox);
                    if (subitems.Count > 0)
                    {
                        FrameworkElement zoneElement =
                            ContainerHelpers.FindDescendant<Border, ZoneExplorerElementViewModel>(sender as ListBoxItem);
                        FrameworkElement overlapElement =
                            ContainerHelpers.FindDescendant<Border, FloorOverlapExplorerElementViewModel>(sender as ListBoxItem);
                        switch (args.Key)
                        {
                            case Key.Return:
                            case Key.Space:
                                // Return or Space highlights and focuses the zone, unless this
                                // item's overlap is already highlighted. The index switch below
                                // leaves Return and Space unchanged, so the found element is then
                                // highlighted and focused again.
                                if (!((overlapElement?.DataContext as FloorOverlapExplorerElementViewModel)?.IsHighlighted ?? false))
                                {
                                    projectModel.BuildingAndZoneListViewModel.HighlightedElement =
                                        zoneElement?.DataContext;
                                    zoneElement?.Focus();
                                    args.Handled = true;
                                }

                                break;
                        }
                        // The key is handled only if this item's zone or overlap is the
                        // highlighted element. Otherwise the key stays unhandled, unless the
                        // Return/Space case above already handled it.
                        if (((zoneElement?.DataContext as ZoneExplorerElementViewModel)?.IsHighlighted ?? false) ||
                            ((overlapElement?.DataContext as FloorOverlapExplorerElementViewModel)?.IsHighlighted ?? false))
                        {
                            // Matches by Equals on each element's DataContext. The result is -1
                            // when the highlighted element is not in this building, and then only
                            // Handled is set.
                            int newIndex = subitems.FindIndex(el => el.DataContext.Equals(projectModel.BuildingAndZoneListViewModel.HighlightedElement));
                            if (newIndex != -1)
                            {
                                // Example with subitems [zoneA, overlapA, zoneB] and overlapA
                                // highlighted (index 1): Down gives 2 (zoneB), Up gives 0, PageUp
                                // gives 0, PageDown gives 2. Pressing Up again from index 0 gives
                                // -1, which triggers the jump below.
                                switch (args.Key) {
                                    case Key.Down:
                                        newIndex++;
                                        break;
                                    case Key.Up:
                                        newIndex--;
                                        break;
                                    case Key.PageUp:
                                        newIndex = 0;
                                        break;
                                    case Key.PageDown:
                                        newIndex = subitems.Count - 1;
                                        break;
                                }
                                // Moving before the first element goes to the last element of the
                                // previous building, and moving past the last element goes to the
                                // first element of the next building.
                                if (newIndex < 0) { 
                                    JumpBuildingBoxes(currBuildingBox, false);
                                } else if (subitems.Count <= newIndex)
                                {
                                    JumpBuildingBoxes(currBuildingBox, true);
                                }
                                else
                                {
                                    zoneElement = subitems[newIndex];
                                    projectModel.BuildingAndZoneListViewModel.HighlightedElement = zoneElement.DataContext;
                                    // Overlap entries are Grids inside the zone's item, so focus
                                    // goes to the enclosing ListBoxItem while the highlight stays
                                    // on the overlap's data context.
                                    if (!(zoneElement is ListBoxItem))
                                    {
                                        zoneElement = Helpers.GetParent<ListBoxItem>(zoneElement, 1);
                                    }

                                    zoneElement.Focus();
                                }
                            }
                            // Set even when the highlighted element was not found, so the key does
                            // nothing further once this item holds the highlight.
                            args.Handled = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Goes up from a building's inner box to its ListBoxItem and the outer list, and picks the
        /// next or previous building by container index. It then highlights and focuses that
        /// building's first element (forward) or last element (backward). At the first or last
        /// building the index falls out of range and nothing changes.
        /// </summary>
        private void JumpBuildingBoxes(ReorderableListBox buildingBox, bool forward)
        {
            if (buildingBox.DataContext is BuildingExplorerElementViewModel && (DataContext is ProjectViewModel projectModel))
            {
                ListBoxItem curBuilding = Helpers.GetParent<ListBoxItem>(buildingBox, 1);
                ReorderableListBox itemsBox = Helpers.GetParent<ReorderableListBox>(curBuilding, 1);
                if (itemsBox != null)
                {
                    int buildingIndex = itemsBox.ItemContainerGenerator.IndexFromContainer(curBuilding);
                    // A missing container (-1) is mapped to -100 so that adding or subtracting 1
                    // still fails the range check. Without this, -1 + 1 = 0 would wrongly land on
                    // the first building.
                    buildingIndex = buildingIndex == -1 ? -100 : buildingIndex;
                    buildingIndex = forward ? buildingIndex + 1 : buildingIndex - 1;
                    if (0 <= buildingIndex && buildingIndex < itemsBox.Items.Count)
                    {
                        buildingBox = itemsBox.ItemContainerGenerator.ContainerFromIndex(buildingIndex) is DependencyObject buildingContainer
                            ? Helpers.FindChild<ReorderableListBox>(buildingContainer)
                            : null;
                        if (buildingBox != null)
                        {
                            List<FrameworkElement> subitems = BuildingBoxItemsList(buildingBox);
                            // If the target building has no elements, this yields null, so
                            // HighlightedElement is cleared and nothing is focused.
                            var zoneElement = forward ? subitems.FirstOrDefault() : subitems.LastOrDefault();
                            projectModel.BuildingAndZoneListViewModel.HighlightedElement = zoneElement?.DataContext;
                            zoneElement?.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list for a null box or for a box whose DataContext is not a building.
        /// UpdateLayout forces the item containers to be generated before they are read by index.
        /// </summary>
        private List<FrameworkElement> BuildingBoxItemsList(ReorderableListBox box)
        {
            List<FrameworkElement> containers = new List<FrameworkElement>();

            if(box != null && box.DataContext is BuildingExplorerElementViewModel model)
            {
                box.UpdateLayout();
                // The bound counts only the ZoneExplorerElementViewModel items and is recomputed
                // on every pass. Null containers and ending items are skipped.
                for (int index = 0; index < box.ItemContainerGenerator.Items.OfType<ZoneExplorerElementViewModel>().Count(); index++)
                {
                    ListBoxItem container = (ListBoxItem)box.ItemContainerGenerator.ContainerFromIndex(index);
                    if (container != null && !ContainerHelpers.IsEndingItem(container)) {
                        containers.Add(container);
                        // In grouped buildings, the overlap Grid is found inside the Border bound
                        // to the overlap, and it is placed right after its zone.
                        if (!model.IsUngrouped)
                        {
                            FrameworkElement subContainer = ContainerHelpers.FindDescendant<Border, FloorOverlapExplorerElementViewModel>(container);
                            subContainer = ContainerHelpers.FindDescendant<Grid, FloorOverlapExplorerElementViewModel>(subContainer);
                            if (subContainer != null)
                            {
                                containers.Add(subContainer);
                            }

                        }
                    }
                    
                }
            }
            return containers;
        }

        #endregion

        #region Mag Glass Bindings

        /// <summary>
        /// This should not be bound to SelectionMode as it steals the LMB click
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            // Only Grid senders under a ProjectViewModel are processed.
            if (!(sender is Grid itemControl)) return;

            if (!(DataContext is ProjectViewModel mainModel)) return;
            // In the AlignLevels panel, a click on a zone or overlap that is currently aligning is
            // swallowed and changes nothing.
            if (mainModel.MapPanelType == MapPanelType.AlignLevels &&
                (itemControl.DataContext is ZoneExplorerElementViewModel zoneViewModel ? zoneViewModel.IsAligning :
                 itemControl.DataContext is FloorOverlapExplorerElementViewModel floorViewModel ? floorViewModel.IsAligning :
                 false))
            {
                args.Handled = true;
                return;
            }

            bool shiftIsDown = IsKeyDown(Key.LeftShift) || IsKeyDown(Key.RightShift);
            bool controlIsDown = IsKeyDown(Key.LeftCtrl) || IsKeyDown(Key.RightCtrl);
            bool isZone = false, inFreeZones = false;
            // isZone is true for overlaps and for grouped zones. inFreeZones is true only for
            // zones in FreeZonesGroup. So the multi-select branch runs only for ungrouped free
            // zones clicked with Shift or Ctrl, and every other click becomes a single highlight.
            switch (itemControl.DataContext)
            {
                case FloorOverlapExplorerElementViewModel _: { isZone = true; break; }
                case ZoneExplorerElementViewModel zone: { isZone = !zone.IsUngrouped; inFreeZones = mainModel.BuildingAndZoneListViewModel.FreeZonesGroup.Items.Contains(zone); break; }
            }
            if (!isZone && (controlIsDown || shiftIsDown) && inFreeZones)
            {
                //store control key clicks during multi selection
                BuildingAndZoneListViewModel model = mainModel.BuildingAndZoneListViewModel;
                // A highlight on an overlap or on a zone outside the free zones is cleared, so it
                // does not mix with a free-zone multi-selection.
                if (model.HighlightedElement is FloorOverlapExplorerElementViewModel || (model.HighlightedElement is ZoneExplorerElementViewModel zoneModel && !model.FreeZonesGroup.Items.Contains(zoneModel)))
                {
                    model.HighlightedElement = null;
                }
                var parentList = Helpers.GetParent<ReorderableListBox>(itemControl, 1);
                var buildingItem = Helpers.GetParent<ReorderableListBoxItem>(itemControl, 1);
                if (parentList != null || buildingItem != null)
                {
                    if (shiftIsDown)
                    {
                        if (parentList.DataContext is BuildingExplorerElementViewModel buildingModel)
                        {
                            // Shift marks every item between the outermost marked index and the
                            // clicked one, and unmarks the rest. For example, with 2 and 4 marked
                            // and 7 clicked, items 2 to 7 end up marked. With none marked, the
                            // sentinels MaxValue and MinValue collapse to the clicked index alone.
                            int activeItemIndex = parentList.ItemContainerGenerator.IndexFromContainer(buildingItem);
                            int firstmarkedItemIndex = Int32.MaxValue, lastmarkedItemIndex = Int32.MinValue;
                            foreach (ZoneExplorerElementViewModel el in buildingModel.Items)
                            {
                                if (el.IsMultiHighlighted)
                                {
                                    int yetAnotherItemIndex = parentList.ItemContainerGenerator.IndexFromContainer(parentList.ItemContainerGenerator.ContainerFromItem(el));
                                    firstmarkedItemIndex = firstmarkedItemIndex <= yetAnotherItemIndex ? firstmarkedItemIndex : yetAnotherItemIndex;
                                    lastmarkedItemIndex = yetAnotherItemIndex <= lastmarkedItemIndex ? lastmarkedItemIndex : yetAnotherItemIndex;
                                }
                            }
                            firstmarkedItemIndex = Math.Min(activeItemIndex, firstmarkedItemIndex);
                            lastmarkedItemIndex = Math.Max(activeItemIndex, lastmarkedItemIndex);
                            foreach (ZoneExplorerElementViewModel item in buildingModel.Items)
                            {
                                int yetMoreItemIndex = parentList.ItemContainerGenerator.IndexFromContainer(parentList.ItemContainerGenerator.ContainerFromItem(item));
                                item.IsMultiHighlighted = ((firstmarkedItemIndex <= yetMoreItemIndex)
                                && (yetMoreItemIndex <= lastmarkedItemIndex));
                            }
                        }
                    }
                    if (controlIsDown)
                    {
                        if (parentList.DataContext is BuildingExplorerElementViewModel buildingModel &&
                            buildingItem.DataContext is ZoneExplorerElementViewModel zoneItem)
                        {
                            // Ctrl toggles the clicked zone, except when it is highlighted and is
                            // the only multi-highlighted item, so the last selection cannot be
                            // cleared this way. Unmarking the highlighted zone also clears
                            // HighlightedElement.
                            if (!(model.HighlightedElement == zoneItem
                                && zoneItem.IsHighlighted
                                && zoneItem.IsMultiHighlighted
                                && buildingModel.MultiHighlightedCount == 1))
                            {
                                // Toggle IsMultiHighlighted
                                zoneItem.IsMultiHighlighted = !zoneItem.IsMultiHighlighted;
                                if (!zoneItem.IsMultiHighlighted && model.HighlightedElement == zoneItem)
                                {
                                    model.HighlightedElement = null;
                                }
                            }
                            // validating Addorners on all ZonesExplorers in Building
                            foreach (ZoneExplorerElementViewModel item in buildingModel.Items)
                            {
                                item.UpdateHighlightState();
                            }
                        }
                    }
                }
                // Runs after the Shift and Ctrl paths, even when neither parent was found.
                model.RestoreHighlightedElementAfterMultiSelect();
            }
            else
            {
                // A plain click drops any multi-highlight before setting the single highlight.
                mainModel.BuildingAndZoneListViewModel.RemoveMultiHighlight(true);

                mainModel.BuildingAndZoneListViewModel.HighlightedElement = itemControl.DataContext;

                // A double or higher click count on a zone or overlap turns on the zone info panel
                // through the application setting.
                if (args.ClickCount >= 2 && (itemControl.DataContext is FloorOverlapExplorerElementViewModel
                    || itemControl.DataContext is ZoneExplorerElementViewModel))
                {
                    AppSettings.Default.IsZoneInfoPanelVisible = true;
                }
            }
        }
        #endregion

        #region Stop Scrolling refocusing

        /// <summary>
        /// Animated scrolling is bugged in .NET. Handling mouse wheel separately here stops the scrollviewer animation
        /// </summary>
        private void ReorderableListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs args)
        {
            // Scrolls the nearest ScrollViewer directly by the wheel delta: one notch up (Delta
            // 120) lowers VerticalOffset by 120. Marking the event handled keeps the list box from
            // scrolling it as well.
            var box = sender as UIElement;
            if (box != null)
            {
                var scroll = Helpers.GetParent<ScrollViewer>(box, 1);
                if (scroll != null)
                {
                    scroll.ScrollToVerticalOffset(scroll.VerticalOffset - args.Delta);
                    args.Handled = true;
                }
            }
        }

        #endregion

        #region Zone/Level Dragndrop

        /// <summary>
        /// When selected item changes or if selected item changes its height, 
        /// sub list box is updated and it refocues on current obj randomly, making ui jumps.
        /// This event enforces childmost list box to be shown again after refocuse to solve the issue.
        /// </summary>
        private void ReorderableListBox_SizeChanged(object sender, SizeChangedEventArgs args)
        {
            ReorderableListBox list = sender as ReorderableListBox;
            if (list != null)
            {
                // Only height changes with a selected item matter. The selected entry of the
                // selected item's inner list is scrolled back into view.
                if (args.HeightChanged && list.SelectedItem != null)
                {
                    DependencyObject listItemContainer = list.ItemContainerGenerator.ContainerFromItem(list.SelectedItem);
                    if (listItemContainer != null)
                    {
                        ReorderableListBox childList = Helpers.FindChild<ReorderableListBox>(listItemContainer);
                        if(childList?.SelectedItem != null)
                        {
                            childList.ScrollIntoView(childList.SelectedItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the scroll position of the dragged source and marks it unrestored. Continue, End
        /// and Break each restore it, and m_PosRestored ensures the restore happens only once per
        /// reorder.
        /// </summary>
        private void ReorderableListBox_PreviewReorderBegin(object sender, RoutedEventArgs args)
        {
            if (sender is ReorderableListBox)
            {
                IsReordering = true;

                m_Pos = Helpers.SaveScrollPosition(args.OriginalSource as UIElement);
                m_PosRestored = false;
            }
        }

        private void ReorderableListBox_PreviewReorderContinue(object sender, RoutedEventArgs args)
        {
            // The first continue event restores the saved position, and later ones are skipped
            // until the next reorder begins.
            if (sender is ReorderableListBox && !m_PosRestored)
            {
                Helpers.RestoreScrollPosition(args.OriginalSource as UIElement, m_Pos);
                m_PosRestored = true;
            }
        }

        private void ReorderableListBox_PreviewReorderEnd(object sender, RoutedEventArgs args)
        {
            if (sender is ReorderableListBox)
            {
                IsReordering = false;

                // Covers a reorder that ends without any continue event.
                if (!m_PosRestored)
                {
                    Helpers.RestoreScrollPosition(args.OriginalSource as UIElement, m_Pos);
                    m_PosRestored = true;
                }
            }
        }

        private void ReorderableListBox_PreviewReorderBreak(object sender, RoutedEventArgs args)
        {
            if (sender is ReorderableListBox)
            {
                // A broken-off reorder clears IsReordering and restores the position the same way
                // End does.
                IsReordering = false;

                if (!m_PosRestored)
                {
                    Helpers.RestoreScrollPosition(args.OriginalSource as UIElement, m_Pos);
                    m_PosRestored = true;
                }
            }
        }

        // Force toggle button to check as draggable items enter
        private void BuildingToggleButton_ReorderEnter(object sender, RoutedEventArgs args)
        {
            if (sender is ToggleButton button)
            {
                // SetCurrentValue changes IsChecked without replacing any binding or style value
                // set on it.
                button.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
            }
        }

        private void Grid_ReorderEnter(object sender, RoutedEventArgs args)
        {
            if (sender is Grid grid)
            {
                // The list box is found through the ReorderableListBoxConnector attached property
                // on the grid. Indirect drops are allowed only while a dragged item is over the
                // grid, and Grid_ReorderLeave turns them off again.
                var list = grid.GetValue(ReorderableListBoxConnector.ReorderableListBoxProperty) as ReorderableListBox;
                if (list != null)
                {
                    list.AllowIndirectDrop = true;
                }
            }
        }

        private void Grid_ReorderLeave(object sender, RoutedEventArgs args)
        {
            if (sender is Grid grid)
            {
                var list = grid.GetValue(ReorderableListBoxConnector.ReorderableListBoxProperty) as ReorderableListBox;
                if (list != null)
                {
                    list.AllowIndirectDrop = false;
                }
            }
        }
        #endregion
    }
}
