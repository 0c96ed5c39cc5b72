/*
 * Pushes the wall bend slider's value to its source when the mouse is released. It also flags the
 * walls view model when a number box loses keyboard focus to one of the two continue buttons.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorlaTo.Controls;
using LorlaTo.ViewModels.Planning;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveWallUserControl.xaml.
    /// </summary>
    public partial class PredictiveWallUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveWallUserControl"/> class.
        /// </summary>
        public PredictiveWallUserControl()
        {
            InitializeComponent();
        }

        private void SliderWallBend_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is Slider slider)
            {
                // On mouse release, the slider's current value is sent through its Value binding
                // to the source. The null check covers a slider that has no such binding.
                var bexp = slider.GetBindingExpression(System.Windows.Controls.Primitives.RangeBase.ValueProperty);
                bexp?.UpdateSource();
            }
        }

        private void NumberBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            if (sender is NumberBox numberBox)
            {
                if (numberBox.DataContext is WallsCollectionViewModel wallsCollectionViewModel)
                {
                    // Only a Button receiving the focus is checked. Focus moving to any other
                    // element leaves the flag unchanged.
                    if (args.NewFocus is System.Windows.Controls.Button button)
                    {
                        var name = button.Name;
                        // Only these two button names set IsSavingIsChangeValue, and nothing here
                        // ever resets it to false.
                        if (name == "ContinueLayoutButton" || name == "ContinueEditingLayoutButton")
                        {
                            wallsCollectionViewModel.IsSavingIsChangeValue = true;
                        }
                    }
                }
            }
        }
    }
}
