namespace LorlaTo.Views.Planning
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using LorlaTo.Controls;

    /// <summary>
    /// Interaction logic for PredictivePowerEditorUserControl.xaml.
    /// </summary>
    public partial class PredictivePowerEditorUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictivePowerEditorUserControl"/> class.
        /// </summary>
        public PredictivePowerEditorUserControl()
        {
            // Builds the power editor, which wires the slider and NumberBox handlers.
            this.InitializeComponent();
        }

        /// <summary>
        /// Event handler when the slider is moved with arrows on the keyboard.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void Slider_PreviewKeyUp(object sender, KeyEventArgs args)
        {
            var s = sender as Slider;

            if (s != null)
            {
                switch (args.Key)
                {
                    case Key.Up:
                    case Key.Left:
                    case Key.Right:
                    case Key.Down:
                        // Same deferred commit as the heatmap sliders: arrow keys push the value
                        // to the source only on key release.
                        s.GetBindingExpression(RangeBase.ValueProperty)?.UpdateSource();
                        break;
                }
            }
        }

        /// <summary>
        /// Event handler when the slider is moved with the mouse pointer.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void Slider_PreviewMouseUp(object sender, MouseButtonEventArgs args)
        {
            var s = sender as Slider;

            if (s != null)
            {
                // Commits the dragged value once, on mouse release.
                s.GetBindingExpression(RangeBase.ValueProperty)?.UpdateSource();
            }
        }

        private void NumberBox_KeyDown(object sender, KeyEventArgs args)
        {
            // Return moves focus to the next control, which lets the NumberBox's binding commit on
            // lost focus and steps the user to the next field.
            if (sender is NumberBox numberBox && args.Key == Key.Return)
            {
                numberBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }
}
