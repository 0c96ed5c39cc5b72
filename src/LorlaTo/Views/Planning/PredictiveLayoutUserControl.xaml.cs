namespace LorlaTo.Views.Planning
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for PredictiveLayoutUserControl.xaml.
    /// </summary>
    public partial class PredictiveLayoutUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveLayoutUserControl"/> class.
        /// </summary>
        public PredictiveLayoutUserControl()
        {
            // Builds the layout view; MapViewPredictiveLayout exists only after this call.
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles visibility change.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void MapViewPredictive_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // Focus is taken only when the map becomes visible, not when it is hidden, so the
            // map's keyboard shortcuts work right away.
            if (args.NewValue is bool b && b)
            {
                // Keyboard focus, not just logical focus, is needed for the map to receive key
                // events.
                Keyboard.Focus(this.MapViewPredictiveLayout);
            }
        }

        /// <summary>
        /// Handles focusing when clicked.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void MapViewPredictive_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs args) => Keyboard.Focus(this.MapViewPredictiveLayout);
    }
}
