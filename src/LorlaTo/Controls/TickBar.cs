/*
 * Draws a progress bar as a row of 2-pixel-wide ticks spaced 3 pixels apart. The leading share of
 * ticks given by Percentage is painted in Tone and the rest in Foreground. Both properties are
 * registered with AffectsRender, so setting either one re-runs OnRender. Percentage values are
 * checked by ValidatePercentageProperty before they are stored.
 */
namespace LorlaTo.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// Progress bar drawn as a row of ticks.
	/// </summary>
	/// <threadsafety static="false" instance="false"/>
	public class TickBar : Control
	{
		public static readonly DependencyProperty ToneProperty;
		public static readonly DependencyProperty PercentageProperty;
		
		static TickBar()
		{
			PropertyMetadata md = new FrameworkPropertyMetadata(typeof(TickBar));
			// Points the default style key at TickBar, so the control takes its template from a
			// theme style keyed to this type rather than to Control.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TickBar), md);
			
			md = new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender);
			ToneProperty = DependencyProperty.Register("Tone", typeof(Color), typeof(TickBar), md);
		
#pragma warning disable SA1122
			md = new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender);
			// A value that fails ValidatePercentageProperty makes the set throw instead of being
			// stored. The default of 0.0 passes that check.
			PercentageProperty = DependencyProperty.Register("Percentage", typeof(double), typeof(TickBar), md, new ValidateValueCallback(ValidatePercentageProperty));
#pragma warning restore SA1122
		}
		
		/// <summary>
		/// Gets or sets the Tone of the bar.
		/// </summary>
		/// <value>
		/// The tone.
		/// </value>
		public Color Tone
		{
			get
			{
				return (Color)this.GetValue(ToneProperty);
			}

			set
			{
				this.SetValue(ToneProperty, value);
			}
		}
		
		/// <summary>
		/// Gets or sets the Percentage. 
		/// </summary>
		/// <value>
		/// The percentage.
		/// </value>
		public double Percentage
		{
			get
			{
				return (double)this.GetValue(PercentageProperty);
			}

			set
			{
				this.SetValue(PercentageProperty, value);
			}
		}
		
		protected override void OnRender(DrawingContext context)
		{
			base.OnRender(context);
			
			SolidColorBrush redBrush = new SolidColorBrush(this.Tone);
			// Each tick takes 3 pixels: 2 drawn and 1 gap. The added pixel lets the last tick fit
			// without its trailing gap. Example: ActualWidth 30 with no padding gives (30 + 1) / 3
			// = 10 ticks.
			int fullSections = (int)((this.ActualWidth + 1 - Padding.Left - Padding.Right) / (2 + 1));
			
			for (int i = 0; i < fullSections; i++)
			{
				// A tick is painted in Tone when its 1-based number is at most the colored share.
				// Example: 10 ticks at Percentage 0.35 give a limit of 3.5, so ticks 1 to 3 use
				// Tone and ticks 4 to 10 use Foreground.
				Brush brush = (i + 1 <= fullSections * this.Percentage) ? redBrush : this.Foreground;
				// The height is clamped at 0 because vertical padding larger than the control
				// would otherwise give a negative height, which the Rect constructor rejects.
				Rect rectRed = new Rect(3 * i, 0, 2, Math.Max(0, this.ActualHeight - Padding.Top - Padding.Bottom));
				context.DrawRectangle(brush, null, rectRed);
			}
		}
		
		private static bool ValidatePercentageProperty(object value)
		{
			// Non-double values fail here. NaN also fails, because both comparisons are false for
			// it.
			if (value is double)
			{
				double doubleValue = (double)value;
				return 0.0 <= doubleValue && doubleValue <= 1.0;
			}
			
			return false;
		}
	}
}
