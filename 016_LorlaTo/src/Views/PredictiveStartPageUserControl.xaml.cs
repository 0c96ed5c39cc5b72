/*
 * Code-behind for the start page explorer that turns keyboard and mouse input into commands and
 * selection changes on PredictiveStartPageViewModel and its project elements. With the list
 * focused, Enter loads, Back or Delete deletes the selected projects, and Ctrl+A selects all. A
 * press on the list clears the selection. Presses on an item border apply plain, Ctrl-toggle and
 * Shift-range selection, with m_LastElement as the range anchor, and a double click loads the
 * project.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PredictiveStartPageUserControl.xaml
    /// </summary>
    public partial class PredictiveStartPageUserControl : UserControl
    {
        #region --- Private fields ---

        /// <summary>
        /// Anchor for Shift range selection; plain and Ctrl clicks set it but Shift clicks do not,
        /// so repeated Shift clicks keep extending from the same anchor.
        /// </summary>
        private PredictiveExplorerProjectElement m_LastElement;

        #endregion --- Private fields ---

        #region --- Constructor ---

        public PredictiveStartPageUserControl()
        {
            m_LastElement = null;

            this.InitializeComponent();
        }

        #endregion --- Constructor ---

        #region --- Click handlers ---

        /// <summary>
        /// Handles keys while the item list has focus; nothing happens unless the list's
        /// DataContext is the start page view model.
        /// </summary>
        private void ItemsControl_KeyDown(object sender, KeyEventArgs args)
        {
            // Try convert the 'sender' to an ItemsControl object
            ItemsControl itemsControl = sender as ItemsControl;
            if (itemsControl != null)
            {
                // Try convert the current DataContext instance to a PredictiveStartPageViewModel object
                PredictiveStartPageViewModel startPageViewModel = itemsControl.DataContext as PredictiveStartPageViewModel;
                if (startPageViewModel != null)
                {
                    switch (args.Key)
                    {
                        case Key.Return:
                            startPageViewModel.LoadProjectCommand.Execute(null);
                            break;

                        case Key.Back:
                        case Key.Delete:
                            startPageViewModel.DeleteSelectedProjectsCommand.Execute(null);
                            break;

                        case Key.A:
                            // The equality test means Ctrl alone, so Ctrl+Shift+A does nothing.
                            if (Keyboard.Modifiers == ModifierKeys.Control)
                            {
                                startPageViewModel.SelectAllElements();
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A press on the list clears every selection and takes focus; marking the event handled
        /// stops it from bubbling further.
        /// </summary>
        private void ItemsControl_MouseDown(object sender, MouseButtonEventArgs args)
        {
            // Try convert the 'sender' to an ItemsControl object
            ItemsControl itemsControl = sender as ItemsControl;
            if (itemsControl != null)
            {
                // Try convert the current DataContext instance to a PredictiveStartPageViewModel object
                PredictiveStartPageViewModel startPageViewModel = itemsControl.DataContext as PredictiveStartPageViewModel;
                if (startPageViewModel != null)
                {
                    foreach (PredictiveExplorerProjectElement element in startPageViewModel.ExplorerElements.ToList())
                    {
                        // Placeholder elements ignore this assignment because their setter checks
                        // IsEmpty.
                        element.IsSelected = false;
                    }

                    // Moving focus to the list lets the KeyDown handler above receive the
                    // following keys.
                    itemsControl.Focus();

                    args.Handled = true;
                }
            }
        }

        /// <summary>
        /// Applies the selection rules for a press on an item, chosen by modifier and button; every
        /// press that reaches a project element ends by focusing the border and marking the event
        /// handled.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs args)
        {
            // Try convert the 'sender' to a Border object
            Border border = sender as Border;
            if (border != null)
            {
                // Try convert the current DataContext instance to a PredictiveExplorerProjectElement object
                PredictiveExplorerProjectElement element = border.DataContext as PredictiveExplorerProjectElement;
                if (element != null)
                {
                    // With Ctrl alone, a left click toggles the item, while a right click only
                    // adds the item if it is not yet selected; both make the item the anchor.
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        if (args.ChangedButton == MouseButton.Left)
                        {
                            element.IsSelected = !element.IsSelected;
                            m_LastElement = element;
                        }
                        else if (args.ChangedButton == MouseButton.Right && element.IsSelected == false)
                        {
                            element.IsSelected = true;
                            m_LastElement = element;
                        }
                    }
                    else
                    {
                        // With Shift alone and the left or right button, this selects exactly the
                        // inclusive range between the anchor and the clicked item and clears
                        // everything outside it; with no anchor yet, the press falls through to
                        // the plain-click branches.
                        if (Keyboard.Modifiers == ModifierKeys.Shift &&
                            (args.ChangedButton == MouseButton.Left || args.ChangedButton == MouseButton.Right) &&
                            m_LastElement != null)
                        {
                            int lastIndex = element.Parent.ExplorerElements.IndexOf(m_LastElement),
                                currIndex = element.Parent.ExplorerElements.IndexOf(element);
                                
                            // An index of -1 means an element is not in the parent's list, e.g. a
                            // removed anchor; in that case nothing changes.
                            if (lastIndex != -1 && currIndex != -1)
                            {
                                for (int index = 0; index < element.Parent.ExplorerElements.Count; ++index)
                                {
                                    if (element.Parent.ExplorerElements[index] != null)
                                    {
                                        // Example: an anchor at index 5 and a click at index 2
                                        // select indices 2 to 5 and deselect the rest, whatever
                                        // order the two were clicked in.
                                        element.Parent.ExplorerElements[index].IsSelected = (Math.Min(lastIndex, currIndex) <= index &&
                                            (index <= Math.Max(lastIndex, currIndex)));
                                    }
                                }
                            }
                        }
                        else if (args.ChangedButton == MouseButton.Left)
                        {
                            foreach (PredictiveExplorerProjectElement el in element.Parent.ExplorerElements)
                            {
                                if (el != element)
                                {
                                    el.IsSelected = false;
                                }
                            }

                            element.IsSelected = true;
                            m_LastElement = element;

                            // A quick second click has a ClickCount of 2 and loads the project
                            // after it has been made the sole selection.
                            if (2 <= args.ClickCount)
                            {
                                element.Parent.LoadProjectCommand.Execute(null);
                            }
                        }
                        else if (args.ChangedButton == MouseButton.Right && element.IsSelected == false)
                        {
                            // A right click on an unselected item replaces the selection with that
                            // item; on an already selected item no branch runs, so the current
                            // multi-selection stays as it is.
                            foreach (PredictiveExplorerProjectElement el in element.Parent.ExplorerElements)
                            {
                                if (el.IsSelected)
                                {
                                    el.IsSelected = false;
                                }
                            }

                            element.IsSelected = true;
                            m_LastElement = element;
                        }
                    }

                    border.Focus();

                    args.Handled = true;
                }
            }
        }

        #endregion --- Click handlers ---
    }
}
