/*
 * Code-behind for the antenna settings view: scrolling the mouse wheel over either polar plot
 * moves that plot's editor Current value by one step on the PredictiveAccessPointSettingsViewModel
 * in the DataContext.
 */
using System.Windows.Controls;
using System.Windows.Input;
using LorlaTo.ViewModels.Planning;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveAccessPointSettingsAntennaUserControl.xaml.
    /// </summary>
    public partial class PredictiveAccessPointSettingsAntennaUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveAccessPointSettingsAntennaUserControl"/> class.
        /// </summary>
        public PredictiveAccessPointSettingsAntennaUserControl()
        {
            InitializeComponent();
        }

        private void PolarPlot_MouseWheel(object sender, MouseWheelEventArgs args)
        {
            if (this.DataContext is PredictiveAccessPointSettingsViewModel vm)
            {
                // Only the wheel direction matters, so a Delta of 120 or 240 both add 1, and a
                // zero or negative Delta subtracts 1.
                int delta = 0 < args.Delta ? 1 : -1;
                if (sender == this.HorizontalPlot)
                {
                    vm.HorizontalEditor.Current += delta;
                }
                else if (sender == this.VerticalPlot)
                {
                    vm.VerticalEditor.Current += delta;
                }

                // The event is marked handled whenever the view model is present, even if the
                // sender is neither plot, so ancestor elements do not also act on the wheel.
                args.Handled = true;
            }
        }
    }
}
