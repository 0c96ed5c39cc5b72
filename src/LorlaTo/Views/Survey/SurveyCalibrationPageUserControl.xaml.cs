/*
 * Code-behind for a calibration page that handles two focus events. Clicking the grid moves
 * keyboard focus onto the grid. When a NumberBox loses focus directly to ContinueButton, the page
 * sets CanBlockGoNextCommand on its SurveyCalibrationPageViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorlaTo.Controls;
using LorlaTo.ViewModels.Survey;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyCalibrationPageUserControl.xaml
    /// </summary>
    public partial class SurveyCalibrationPageUserControl : UserControl
    {
        public SurveyCalibrationPageUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles Grid.MouseDown event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs args)
        {
            Grid grid = sender as Grid;
            // A sender that is not a Grid is ignored.
            if (grid != null)
            {
                grid.Focus();
            }
        }

        /// <summary>
        /// NumberBox.LostKeyboardFocus event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        private void NumberBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            NumberBox numberBox = sender as NumberBox;
            if (numberBox == null)
            {
                return;
            }

            SurveyCalibrationPageViewModel viewModel = numberBox.DataContext as SurveyCalibrationPageViewModel;
            if (viewModel == null)
            {
                return;
            }

            // Only a focus move onto ContinueButton counts; tabbing or clicking anywhere else
            // leaves the flag unchanged.
            if (args.NewFocus != ContinueButton)
            {
                return;
            }

            // Focus moves on mouse down and Click fires on mouse up, so the flag is set before
            // ContinueButton's click is handled. This handler only ever sets the flag to true.
            viewModel.CanBlockGoNextCommand = true;
        }
    }
}
