/*
 * Tree view that handles arrow, Home/End and Page Up/Down keys by stepping through a flat list of
 * item containers, and mirrors the selected item into a bindable dependency property. The key
 * handler gets the selected item's container and the container list from ContainerHelpers, moves
 * the selection within that list, then brings the new container into view and focuses it. Other
 * keys, and every key while a TextBox has keyboard focus, go to the base handler.
 * SelectedItemChanged copies each non-null selection into SelectedItemBindable.
 */
namespace LorlaTo.Controls
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using LorlaTo.Views;
    #endregion

    public class TreeViewWithKeyboardNavigation: AppTreeView
    {
        static TreeViewWithKeyboardNavigation()
        {
            // Registered without a change callback. A binding writes the value directly and does
            // not run the CLR setter below, so only direct calls to that setter bring the item
            // into view.
            SelectedItemBindableProperty = DependencyProperty.Register("SelectedItemBindable", 
                                                               typeof (object), 
                                                               typeof (TreeViewWithKeyboardNavigation),
                                                               new UIPropertyMetadata(null));
        }

        public TreeViewWithKeyboardNavigation()
        {
            // Keeps SelectedItemBindable in step with selections made by mouse or keyboard.
            SelectedItemChanged += UpdateValueForSelectedProperty;
        }

        /// <summary>
        /// Implementation of SelectedItemProperty as a dependency property. This allows us to bind selected item in 
        /// MVVM context.
        /// </summary>
        public object SelectedItemBindable
        {
            get { return GetValue(SelectedItemBindableProperty); }
            // Besides storing the value, this setter brings the item's container into view when
            // ContainerHelpers finds one. A null value only clears the property.
            set
            {
                SetValue(SelectedItemBindableProperty, value);
                if (value != null)
                {
                    var tvi = ContainerHelpers.FindTreeViewItem(this, value);
                    if (tvi != null)
                        tvi.BringIntoView();
                }
            }
        }
        
        
        public static readonly DependencyProperty SelectedItemBindableProperty;
        
        
        private void UpdateValueForSelectedProperty(
            object sender, 
            RoutedPropertyChangedEventArgs<object> e)
        {
            // Clearing the selection leaves the last non-null value in SelectedItemBindable.
            if (SelectedItem != null)
                SetValue(SelectedItemBindableProperty, SelectedItem);
        }
        
        /// <summary>
        /// Handles the keyboard key pressed.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            TreeViewItem selectedItem = null;
            
            // While a TextBox has keyboard focus, every key goes unchanged to the base handler so
            // the TextBox's editing keys work. selectedItem stays null, so focus is not pulled
            // away from the TextBox afterward.
            if (Keyboard.FocusedElement is System.Windows.Controls.TextBox) 
                base.OnKeyDown(e);
            else
            {
                if (
                    e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Home ||
                    e.Key == Key.End || e.Key == Key.Prior || e.Key == Key.Next
                   )
                {
                    // Container of the currently selected data item, or null when nothing is
                    // selected or no container is found.
                    selectedItem = ContainerHelpers.FindTreeViewItem(this, SelectedItem);
                    List<TreeViewItem> items = ContainerHelpers.FindTreeViewItems(this);
                    // With an empty list, nothing moves and the key is not marked handled.
                    if (items.Count > 0)
                    {
                        switch (e.Key)
                        {
                            // Prior and Next are Page Up and Page Down. Here they jump to the ends
                            // of the list rather than by a page.
                            case Key.Prior:
                            case Key.Home:
                                {
                                    selectedItem = items[0];
                                    selectedItem.IsSelected = true;
                                    e.Handled = true;
                                    break;
                                }
                            case Key.Next:
                            case Key.End:
                                {
                                    selectedItem = items[items.Count - 1];
                                    selectedItem.IsSelected = true;
                                    e.Handled = true;
                                    break;
                                }
                            case Key.Down:
                                {
                                    if (selectedItem != null)
                                    {
                                        int index = items.IndexOf(selectedItem);
                                        // On the last item, or when the selected container is not
                                        // in the list (index -1), Down keeps the selection but
                                        // still marks the key handled. Example: with 5 items at
                                        // index 4, nothing moves.
                                        if (index < items.Count - 1 && index != -1)
                                        {
                                            selectedItem = items[index + 1];
                                            selectedItem.IsSelected = true;
                                        }
                                        e.Handled = true;
                                    }
                                    else
                                    {
                                        // With no selection, Down starts at the first item, and Up
                                        // below starts at the last.
                                        selectedItem = items[0];
                                        selectedItem.IsSelected = true;
                                        e.Handled = true;
                                    }
                                    break;
                                }
                            case Key.Up:
                                {
                                    if (selectedItem != null)
                                    {
                                        int index = items.IndexOf(selectedItem);
                                        // At index 0 the selection stays put. Index -1 also fails
                                        // this test, so a container missing from the list stays
                                        // selected.
                                        if (index > 0)
                                        {
                                            selectedItem = items[index - 1];
                                            selectedItem.IsSelected = true;
                                        }
                                        e.Handled = true;
                                    }
                                    else
                                    {
                                        selectedItem = items[items.Count - 1];
                                        selectedItem.IsSelected = true;
                                        e.Handled = true;
                                    }
                                    break;
                                }
                        } //switch (e.Key)

                    }
                }
                else
                {
                    base.OnKeyDown(e);
                    // Picks up any selection change the base handler made, so that container is
                    // brought into view and focused as well.
                    selectedItem = ContainerHelpers.FindTreeViewItem(this, SelectedItem);
                }
            }
            
            if (selectedItem != null)
            {
                // Focus follows the new selection, so the next key press acts from the newly
                // selected item.
                selectedItem.BringIntoView();
                selectedItem.Focus();
            }
        }
    }
    
}
