/*
 * Code-behind for router settings that shows a band-warning popup with a half-second fade-in and
 * closes it after ten seconds. The popup's Opened event starts both the fade and the timer, and
 * Closed stops them, so each opening restarts the fade from transparent and the countdown from ten
 * seconds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PredictiveRouterSettingsUserControl.xaml
    /// </summary>
    public partial class PredictiveRouterSettingsUserControl : UserControl
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="PredictiveRouterSettingsUserControl"/> class.
        /// </summary>
        public PredictiveRouterSettingsUserControl()
        {
            InitializeComponent();

            this.m_DispatcherTimer = new DispatcherTimer();
            // Each tick only closes the popup; the Closed handler then stops the timer, so it
            // fires once per opening.
            this.m_DispatcherTimer.Tick += ((o, args) => this.WarningAddingBandPopup.IsOpen = false);
            this.m_DispatcherTimer.Interval = new TimeSpan(0, 0, 10);

            this.m_WarningAddingBandStoryboard = new Storyboard();

            // The opacity of WarningAddingBand goes from 0 to 1 over 0.5 seconds.
            var itemTooltipAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.5),
                From = 0,
                To = 1
            };
            Storyboard.SetTarget(itemTooltipAnimation, this.WarningAddingBand);
            Storyboard.SetTargetProperty(itemTooltipAnimation, new PropertyPath(OpacityProperty));
            
            this.m_WarningAddingBandStoryboard.Children.Add(itemTooltipAnimation);
        }


        /// <summary>
        /// Ten-second timer that closes the warning popup; it is started and stopped by the popup's
        /// Opened and Closed handlers.
        /// </summary>
        private DispatcherTimer m_DispatcherTimer;

        /// <summary>
        /// Fade-in storyboard for the warning band, built in the constructor.
        /// </summary>
        private Storyboard m_WarningAddingBandStoryboard;


        #region Event Handlers

        private void WarningAddingBandPopup_Opened(object sender, EventArgs args)
        {
            this.m_WarningAddingBandStoryboard.Begin();
            this.m_DispatcherTimer.Start();
        }

        private void WarningAddingBandPopup_Closed(object sender, EventArgs args)
        {
            // Stopping the storyboard and the timer here means a later opening starts a fresh fade
            // and a full ten-second interval.
            this.m_WarningAddingBandStoryboard.Stop();
            this.m_DispatcherTimer.Stop();
        }

        private void NumberBox_KeyDown(object sender, KeyEventArgs args)
        {
            // The handler checks for TextBox, so it acts on any TextBox that raises it.
            if (sender is TextBox && args.Key == Key.Return)
            {
                // The control is made focusable first so that Focus can take keyboard focus away
                // from the text box.
                this.Focusable = true;
                this.Focus();
            }
        }

        #endregion
    }
}
