using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using LorlaTo.Views.Controls;

namespace LorlaTo.Views
{
    #region Documentation
    /// <summary>
    /// Interaction logic for InspectorBand6ChartUserControl.xaml
    /// </summary>
    #endregion
    public partial class InspectorBand6ChartUserControl : UserControl
    {
        #region Constructors

        public InspectorBand6ChartUserControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers
        private void Band6Chart_MouseUp(object sender, MouseButtonEventArgs args)
        {
            // Select point in chart when left mouse button was released in chart control
            if ((sender is IInputElement element) && (args.ChangedButton == MouseButton.Left))
            {
                // The position is relative to the sender, the chart itself, so SelectInPoint gets
                // chart-local coordinates. Releases of other mouse buttons are ignored and select
                // nothing.
                Point point = args.GetPosition(element);
                Chart_Band6Chart.SelectInPoint(point);
            }
        }
        #endregion
    }
}
