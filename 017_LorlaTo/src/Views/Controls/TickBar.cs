namespace LorlaTo.Views.Controls
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// A control similar to a progress bar but using ticks instead of a progress bar
    /// </summary>
    public class TickBar : System.Windows.Controls.Control
    {
        /// <summary>
        /// The color of the ticks being filled in
        /// </summary>
        public static readonly DependencyProperty ToneProperty =
            DependencyProperty.Register("Tone", typeof(Color), typeof(TickBar),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The percentage of ticks which have been filled in
        /// </summary>
        public static readonly DependencyProperty PercentageProperty =
            DependencyProperty.Register(
            "Percentage",
            typeof(double),
            typeof(TickBar),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender),
            ValidatePercentageProperty);

        /// <summary>
        /// Initializes static members of the <see cref="TickBar"/> class.
        /// </summary>
        static TickBar()
        {
            // Points the default style key at this type so the control picks up its own template
            // from the theme instead of the base Control style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                        typeof(LorlaTo.Views.Controls.TickBar),
                        new FrameworkPropertyMetadata(typeof(LorlaTo.Views.Controls.TickBar)));
        }

        /// <summary>
        /// Gets or sets the tone.
        /// </summary>
        /// <value>
        /// The tone.
        /// </value>
        public Color Tone
        {
            get
            {
                return (Color)GetValue(ToneProperty);
            }

            set
            {
                SetValue(ToneProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the percentage.
        /// </summary>
        /// <value>
        /// The percentage.
        /// </value>
        public double Percentage
        {
            get
            {
                return (double)GetValue(PercentageProperty);
            }

            set
            {
                SetValue(PercentageProperty, value);
            }
        }

        /// <summary>
        /// Performs custom rendering
        /// </summary>
        /// <param name="context">The context</param>
        protected override void OnRender(DrawingContext context)
        {
            base.OnRender(context);

            // A new brush is built on every render, so changes to Tone take effect on the next
            // redraw, which AffectsRender triggers.
            Brush tone = new SolidColorBrush(this.Tone);

            // 3 horizontal pixels per tick- 2 pixels of tick followed by 1 pixel of space
            int numTicks = (int)((this.ActualWidth + 1 - this.Padding.Left - this.Padding.Right) / 3.0);
            for (int i = 0; i < numTicks; i++)
            {
                // Tick i is filled when its 1-based index is within numTicks * Percentage. With 10
                // ticks at 0.35, the limit is 3.5, so ticks 1 to 3 get Tone and the rest get
                // Foreground.
                Brush brush = (((i + 1) <= (numTicks * this.Percentage)) ? tone : this.Foreground);

                // Ticks start at x = 0 and y = 0 whatever the left and top padding. Padding only
                // shortens the tick height and reduces the tick count.
                var stroke = new Rect((3 * i), 0, 2, System.Math.Max(0, this.ActualHeight - this.Padding.Top - this.Padding.Bottom));

                context.DrawRectangle(brush, null, stroke);
            }
        }

        /// <summary>
        /// Validates the percentage property
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>True if between [0;1], false otherwise</returns>
        private static bool ValidatePercentageProperty(object value)
        {
            // A value that is not a double, such as a boxed int, is rejected, so Percentage has to
            // be set as a double.
            if (value is double)
            {
                double val = (double)value;
                // Values outside 0 to 1, and also NaN, make SetValue throw rather than being
                // clamped.
                return ((0.0 <= val) && (val <= 1.0));
            }

            return false;
        }
    }
}
