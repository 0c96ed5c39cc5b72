/*
 * Handles view-only concerns for a wall-editing panel: forcing a slider binding to write back,
 * sizing material menu item headers, and moving keyboard focus to the map view. The material
 * number boxes report lost focus to a WallsCollectionViewModel. They first raise its
 * IsSavingIsChangeValue flag when focus moves to either continue button. MenuItem_Loaded must run
 * on a text-headed item before MenuItem_MouseEnter has a useful width to apply; until then, grid
 * headers are set to zero width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    /// <summary>Interaction logic for PredictiveWallUserControl.xaml</summary>
    public partial class PredictiveWallUserControl : UserControl
    {
        /// <summary>
        /// Width of the material menu item header.
        /// </summary>
        private double m_MaterialHeaderWidth;

        /// <summary>Initializes a new instance of the PredictiveWallUserControl class.</summary>
        public PredictiveWallUserControl()
        {
            // Initializes
            m_MaterialHeaderWidth = 0;
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when Mouse Left Button is Up the Slider.
        /// </summary>
        /// <param name="sender">Object that invoked the event.</param>
        /// <param name="e">Parmeters sent by the event.</param>
        private void SliderWallBend_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Senders that are not sliders, and sliders without a Value binding, are ignored.
            Slider slider = sender as Slider;
            if (slider != null)
            {
                BindingExpression expression = slider.GetBindingExpression(RangeBase.ValueProperty);
                if (expression != null)
                {
                    // Update Source to save in case the value did not change and was restored to the original value
                    expression.UpdateSource();
                }
            }
        }

        /// <summary>
        /// Applies the width measured in MenuItem_Loaded to items whose header is a Grid, so those
        /// headers take the same width as the measured text header.
        /// </summary>
        private void MenuItem_MouseEnter(object sender, MouseEventArgs args)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                Grid grid = menuItem.Header as Grid;
                if (grid != null)
                {
                    grid.Width = m_MaterialHeaderWidth;
                }
            }
        }

        private void MenuItem_Loaded(object sender, RoutedEventArgs args)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                TextBlock title = menuItem.Header as TextBlock;
                if (title != null)
                {
                    // Subtracts the item's own padding (desired width minus text width) from its
                    // actual width; for example, ActualWidth 200, DesiredSize 180 and text width
                    // 100 leave 200 - 80 = 120. Each text-headed item that loads overwrites the
                    // previous value.
                    m_MaterialHeaderWidth = menuItem.ActualWidth - (menuItem.DesiredSize.Width - title.ActualWidth);                    
                }
            }
        }

        /// <summary>
        /// Method for activating when the focus is lost on the number box.
        /// </summary>
        /// <param name="sender">   Object that invoked the event.</param>
        /// <param name="args">     Parmeters sent by the event.</param>
        private void NumberBoxMaterialReflection_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            var numberBox = sender as Controls.NumberBox;
            if (numberBox != null)
            {
                var viewModel = numberBox.DataContext as WallsCollectionViewModel;
                if (viewModel != null)
                {
                    // The flag is set before the update call, so it is already true when that call
                    // runs and focus went to a continue button.
                    var temp = args.NewFocus as Button;
                    if (temp != null &&
                    (temp.Name == "ContinueLayoutButton" || temp.Name == "ContinueEditingLayoutButton"))
                    {
                        viewModel.IsSavingIsChangeValue = true;
                    }
                    viewModel.UpdatedMaterialReflectionOnFocusLost();
                }  
            }
        }

        private void NumberBoxMaterialAbsorption_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            var numberBox = sender as Controls.NumberBox;
            if (numberBox != null)
            {
                var viewModel = numberBox.DataContext as WallsCollectionViewModel;
                if (viewModel != null)
                {
                    var temp = args.NewFocus as Button;
                    if (temp != null &&
                    (temp.Name == "ContinueLayoutButton" || temp.Name == "ContinueEditingLayoutButton"))
                    {
                        viewModel.IsSavingIsChangeValue = true;
                    }

                    // Same flow as the reflection box, but it ends in the absorption update.
                    viewModel.UpdatedMaterialAbsorptionOnFocusLost();
                }
            }
        }

        /// <summary>
        /// Method for get default focus.
        /// </summary>
        /// <param name="sender"> Object that invoked the event.</param>
        /// <param name="args"> Parmeters sent by the event.</param>
        private void Object_GotFocus(object sender, RoutedEventArgs args)
        {
            GotDefaultFocus();
        }

        private void GotDefaultFocus()
        {
            // The search starts from this control's parent, so it returns the nearest enclosing
            // UserControl and never this control itself; it returns null when there is no such
            // ancestor.
            var contextWindow = FindParentUserControl(this);
            if (contextWindow != null)
            {
                // FindName resolves in that ancestor's name scope. If the named element is missing
                // or is not an IInputElement, focus stays where it is.
                var layoutMap = contextWindow.FindName("MapViewPredictiveLayout") as IInputElement;
                if (layoutMap != null)
                {
                    Keyboard.Focus(layoutMap);
                }
            }
        }

        private UserControl FindParentUserControl(DependencyObject child)
        {
            var parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null)
            {
                return null;
            }

            // Each recursive call climbs one visual parent, until a UserControl is found or the
            // root returns a null parent.
            if (parentObject is UserControl parent)
            {
                return parent;
            }

            return FindParentUserControl(parentObject);
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            var comboBox = sender as ListBox;
            if (comboBox != null)
            {
                // Focus is moved only when the list held keyboard focus during the change, so a
                // selection change while focus is elsewhere leaves focus alone.
                if (comboBox.IsKeyboardFocusWithin)
                    GotDefaultFocus();
            }
        }

        private void NumberBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            // Unlike the material boxes, this only sets the flag and calls no update method; any
            // other sender, data context or focus target does nothing.
            if (sender is Controls.NumberBox numberBox && (numberBox.DataContext is WallsCollectionViewModel viewModel) &&
                args.NewFocus is Button temp &&
                (temp.Name == "ContinueLayoutButton" || temp.Name == "ContinueEditingLayoutButton"))
            {
                viewModel.IsSavingIsChangeValue = true;                
            }
        }
    }
}
