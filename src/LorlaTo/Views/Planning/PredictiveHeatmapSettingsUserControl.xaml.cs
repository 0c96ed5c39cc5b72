namespace LorlaTo.Views.Planning
{
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for PredictiveHeatmapSettingsUserControl.xaml.
    /// </summary>
    public partial class PredictiveHeatmapSettingsUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveHeatmapSettingsUserControl"/> class.
        /// </summary>
        public PredictiveHeatmapSettingsUserControl()
        {
            // Builds the settings view; its sliders use the preview key and mouse handlers below.
            this.InitializeComponent();
        }

        /// <summary>
        /// Event handler when the slider is moved with arrows on the keyboard.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void Slider_PreviewKeyUp(object sender, KeyEventArgs args)
        {
            // The binding source is pushed by hand here, so the view model gets the slider value
            // only when a drag or key press ends, not on every intermediate tick.
            var s = sender as Slider;

            if (s != null)
            {
                switch (args.Key)
                {
                    case Key.Up:
                    case Key.Left:
                    case Key.Right:
                    case Key.Down:
                        // Only arrow keys change the value here; other keys leave the source
                        // untouched. The null-conditional covers a slider with no binding.
                        s.GetBindingExpression(Slider.ValueProperty)?.UpdateSource();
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
                // Mouse release ends a drag or track click, so the final value is committed once.
                s.GetBindingExpression(Slider.ValueProperty)?.UpdateSource();
            }
        }
    }
}
