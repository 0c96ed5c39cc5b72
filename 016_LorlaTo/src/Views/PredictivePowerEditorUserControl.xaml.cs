/*
 * Code-behind for a power editor control that writes slider values to their bound sources when an
 * arrow key or mouse button is released over a slider, and treats Return in a NumberBox as a move
 * to the next focusable element.
 */
using System.Windows.Controls;
using System.Windows.Input;
using LorlaTo.Views.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PredictivePowerEditorUserControl.xaml
    /// </summary>
    public partial class PredictivePowerEditorUserControl : UserControl
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="PredictivePowerEditorUserControl"/> class.
        /// </summary>
        public PredictivePowerEditorUserControl()
        {
            InitializeComponent();
        }

        #region Event Handlers

        private void Slider_PreviewKeyUp(object sender, KeyEventArgs args)
        {
            Slider slider = sender as Slider;
            if (slider != null)
            {
                switch (args.Key)
                {
                    case Key.Left:
                    case Key.Right:
                    case Key.Down:
                    case Key.Up:
                        // Only the four arrow keys commit here; any other key released over the
                        // slider leaves the binding source unchanged, and the null-conditional
                        // skips sliders whose Value has no binding.
                        slider.GetBindingExpression(Slider.ValueProperty)?.UpdateSource();
                        break;
                }
            }
        }

        private void Slider_PreviewMouseUp(object sender, MouseButtonEventArgs args)
        {
            Slider slider = sender as Slider;
            if (slider != null)
            {
                // Releasing the mouse after a click or drag commits whatever Value the slider
                // holds at that moment, by the same route as the arrow keys.
                slider.GetBindingExpression(Slider.ValueProperty)?.UpdateSource();
            }
        }

        private void NumberBox_KeyDown(object sender, KeyEventArgs args)
        {
            NumberBox numberBox = sender as NumberBox;
            if (numberBox != null)
            {
                if (args.Key == Key.Return)
                {
                    // Return acts like Tab, so focus leaves the NumberBox for the next element in
                    // tab order.
                    numberBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        #endregion
    }
}
