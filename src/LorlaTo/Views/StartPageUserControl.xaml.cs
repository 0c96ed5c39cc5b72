/*
 * Code-behind for a start page that lists explorer elements. It turns keyboard and mouse input on
 * the list and on each element's border into selection changes and commands on a
 * StartPageViewModel. It follows DataContext changes so that it listens for scroll requests only
 * from the current view model. A field keeps the last element clicked, which anchors Shift range
 * selection. When the sort dropdown's menu closes, focus goes back to the list unless focus has
 * since moved somewhere else inside this control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using BaseFramework.Diagnostics;
using LorlaTo.Core;
using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    using Visual = System.Windows.Media.Visual; // the namespace LorlaTo.Visual (the Windows Forms screens) would hide it here
    /// <summary>
    /// Interaction logic for StartPageUserControl.xaml
    /// </summary>
    public partial class StartPageUserControl : UserControl
    {
        /// <summary>
        /// Holds the last selected element in the start page.
        /// Is used when the user uses the Shift key to select items.
        /// </summary>
        private ExplorerElementViewModel m_LastElement;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartPageUserControl"/> class.
        /// </summary>
        public StartPageUserControl()
        {
            m_LastElement = null;  
            InitializeComponent();

            // Subscribing in the constructor means the first DataContext assignment, inherited or
            // set directly, already reaches the handler and hooks up scroll requests.
            DataContextChanged += StartPageUserControl_DataContextChanged;
            Sort_Dropdown.MenuClosed += Sort_Dropdown_MenuClosed;
        }

        /// <summary>
        /// Returns true only when the control is visible and the dropdown has a menu with at least
        /// one item. SetCurrentValue opens the menu without replacing a binding on IsOpen. Focusing
        /// the first item, when it is a Control, lets arrow keys work in the menu at once.
        /// </summary>
        internal bool OpenSortMenu()
        {
            var menu = Sort_Dropdown.Menu;
            if (IsVisible && menu != null && menu.HasItems)
            {
                Sort_Dropdown.IsChecked = true;
                menu.SetCurrentValue(ContextMenu.IsOpenProperty, true);
                (menu.Items[0] as Control)?.Focus();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decides whether a closed sort menu should hand focus back to the list: yes when nothing
        /// focusable holds focus or focus is still on the dropdown or its menu, no when focus has
        /// moved to another element of this control.
        /// </summary>
        private bool ShouldReturnFocusToProjectList()
        {
            if (!(Keyboard.FocusedElement is DependencyObject focusedElement))
                return true;

            if (focusedElement == Sort_Dropdown || IsDescendantOf(Sort_Dropdown.Menu, focusedElement))
                return true;

            if (IsDescendantOf(this, focusedElement))
                return false;

            // Do not interfere when focus is in a popup or otherwise outside the user control tree.
            return PresentationSource.FromDependencyObject(focusedElement) == null;
        }

        private void ReturnFocusToProjectList()
        {
            if (IsLoaded && ShouldReturnFocusToProjectList())
                ExplorerElementsItemsControl.Focus();
        }

        /// <summary>
        /// Walks upward from element until it meets ancestor or runs out of parents, so element
        /// counts as its own descendant. A null ancestor never matches and gives false.
        /// </summary>
        private static bool IsDescendantOf(DependencyObject ancestor, DependencyObject element)
        {
            var result = false;
            DependencyObject current = element;
            while (current != null && !result)
            {
                if (current == ancestor)
                    result = true;
                else
                    current = GetTreeParent(current);
            }

            return result;
        }

        /// <summary>
        /// Prefers the visual parent for visual elements and falls back to the logical parent when
        /// that is null. This lets the walk go on through non-visual elements and out of the root
        /// of a separate visual tree.
        /// </summary>
        private static DependencyObject GetTreeParent(DependencyObject element)
        {
            DependencyObject result = null;
            if (element is Visual || element is Visual3D)
            {
                result = VisualTreeHelper.GetParent(element);
            }

            if (result == null)
                result = LogicalTreeHelper.GetParent(element);

            return result;
        }

        /// <summary>
        /// Detaching from the old view model before attaching to the new one keeps exactly one
        /// subscription, and a replaced view model no longer calls back into this control.
        /// </summary>
        private void StartPageUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is StartPageUserControl)
            {
                if (args.OldValue is StartPageViewModel oldDataContext)
                {
                    oldDataContext.ScrollToElementRequested -= DataContext_ScrollToElementRequested;
                }

                if (args.NewValue is StartPageViewModel newDataContext)
                {
                    newDataContext.ScrollToElementRequested += DataContext_ScrollToElementRequested;
                }
            }
        }

        private void Sort_Dropdown_MenuClosed(object sender, EventArgs args)
        {
            // Deferring at Input priority lets the menu finish closing and pending input run
            // first, so the focus check sees where focus actually landed.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)ReturnFocusToProjectList);
        }

        /// <summary>
        /// ContainerFromItem returns null when no container has been generated for the item, and
        /// then the request does nothing.
        /// </summary>
        private void DataContext_ScrollToElementRequested(object sender, ObjectEventArgs<ExplorerElementViewModel> args)
        {
            var element = args.Instance;
            if (element != null)
            {
                // Scroll to the element and make sure it is visible.
                (ExplorerElementsItemsControl.ItemContainerGenerator.ContainerFromItem(element) as FrameworkElement)
                    ?.BringIntoView();
            }
        }

        private void ItemsControl_KeyDown(object sender, KeyEventArgs args)
        {
            if (sender is ItemsControl control)
            {
                if (control.DataContext is StartPageViewModel viewModel)
                {
                    // Only Ctrl+A is marked handled. Enter, Back and Delete run their command and
                    // keep routing.
                    switch (args.Key)
                    {
                        case Key.Enter:
                            viewModel.LoadProjectCommand.Execute(null);
                            break;

                        case Key.Back:
                        case Key.Delete:
                            viewModel.DeleteSelectedProjectsCommand.Execute(null);
                            break;

                        // The exact comparison means Ctrl+Shift+A or other modifier combinations
                        // do not select all.
                        case Key.A when (Keyboard.Modifiers == ModifierKeys.Control):
                            viewModel.SelectAllElements();
                            args.Handled = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A click on the list background clears the selection. Clicks on elements are marked
        /// handled in Border_MouseDown, so in normal bubbling they stop before this.
        /// </summary>
        private void ItemsControl_MouseDown(object sender, MouseButtonEventArgs args)
        {
            if (sender is ItemsControl control)
            {
                if (control.DataContext is StartPageViewModel viewModel)
                {
                    viewModel.DeselectAllElements();
                    control.Focus();
                    args.Handled = true;
                }
            }
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs args)
        {
            if (sender is Border border)
            {
                if (border.DataContext is ExplorerElementViewModel element)
                {
                    if (DataContext is StartPageViewModel viewModel)
                    {
                        // If CTRL key pressed, (un)select only one element.
                        if (Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            // With Ctrl held, a left click toggles one element and a right click
                            // only adds it. Existing selections stay, so a context action can
                            // include the clicked element. Empty elements are never selected.
                            if (args.ChangedButton == MouseButton.Left)
                            {
                                if (element.IsEmpty == false)
                                {
                                    element.IsSelected = !element.IsSelected;
                                    m_LastElement = element;
                                }
                            }
                            else if (args.ChangedButton == MouseButton.Right)
                            {
                                if (element.IsEmpty == false && element.IsSelected == false)
                                {
                                    element.IsSelected = true;
                                    m_LastElement = element;
                                }
                            }
                        }
                        // If SHIFT key pressed, (de)select elements up to the previous selected element.
                        else if (Keyboard.Modifiers == ModifierKeys.Shift &&
                            (args.ChangedButton == MouseButton.Left || args.ChangedButton == MouseButton.Right) &&
                            m_LastElement != null)
                        {
                            // Range selection example: anchor at index 2 and click at index 5
                            // select items 2 to 5 and deselect every other non-empty item. Null
                            // and empty items are left unchanged. The anchor is not moved, so the
                            // next Shift click measures from the same start. If either element is
                            // no longer in the list, IndexOf gives -1 and nothing changes.
                            var prevIndex = viewModel.ExplorerElements.IndexOf(m_LastElement);
                            var currentIndex = viewModel.ExplorerElements.IndexOf(element);
                            if (prevIndex != -1 && currentIndex != -1)
                            {
                                var minIndex = Math.Min(prevIndex, currentIndex);
                                var maxIndex = Math.Max(prevIndex, currentIndex);

                                for (var i = 0; i < viewModel.ExplorerElements.Count; i++)
                                {
                                    var item = viewModel.ExplorerElements[i];
                                    if ((item != null) && (item.IsEmpty == false))
                                        item.IsSelected = ((i >= minIndex) && (i <= maxIndex));
                                }
                            }
                        }
                        // Otherwise (de)select all elements except the current one.
                        else
                        {
                            if (args.ChangedButton == MouseButton.Left)
                            {
                                if (element.IsEmpty == false)
                                {
                                    viewModel.SelectOnlyOneElement(element);
                                    m_LastElement = element;

                                    // The first click of a double click has already selected the
                                    // element, so the load command acts on this single selection.
                                    if (args.ClickCount >= 2)
                                        viewModel.LoadProjectCommand.Execute(null);
                                }
                            }
                            else if (args.ChangedButton == MouseButton.Right)
                            {
                                // Right-clicking an element that is already selected keeps the
                                // current multi-selection for a context action. Right-clicking an
                                // unselected element replaces the selection.
                                if (element.IsEmpty == false && element.IsSelected == false)
                                {
                                    viewModel.SelectOnlyOneElement(element);
                                    m_LastElement = element;
                                }
                            }
                        }

                        // Focusing the border keeps keyboard focus inside the list for the key
                        // handler. Marking the event handled stops it from bubbling to
                        // ItemsControl_MouseDown, which would clear the selection just made.
                        border.Focus();
                        args.Handled = true;
                    }
                }
            }
        }
    }
}
