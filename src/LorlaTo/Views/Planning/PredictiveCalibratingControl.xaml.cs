/*
 * Code-behind for a calibration view. A mouse press on a grid moves keyboard focus to that grid,
 * and when a NumberBox loses focus directly to ContinueButton, the CalibratingViewModel's
 * IsSavingIsChangeValue flag is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorlaTo.Controls;
using LorlaTo.ViewModels.Planning;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveCalibratingControl.xaml
    /// </summary>
    public partial class PredictiveCalibratingControl
    {
        public PredictiveCalibratingControl()
        {
            InitializeComponent();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs args)
        {
            if (sender is Grid grid)
            {
                grid.Focus();
            }
        }

        private void NumberBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            // Focus moving anywhere else, or a different data context, leaves the flag untouched.
            if (sender is NumberBox box && box.DataContext is CalibratingViewModel model && args.NewFocus == ContinueButton)
            {
                model.IsSavingIsChangeValue = true;
            }
        }
    }
}
