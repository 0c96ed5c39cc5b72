/*
 * Shows a warning popup that fades in over half a second and closes itself after ten seconds.
 * Opening the popup starts both the fade storyboard and the timer, and closing it stops both. A
 * popup closed early and then reopened therefore gets a fresh ten-second countdown.
 */
using System;
using System.Windows.Threading;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveRouterSettingsUserControl.xaml.
    /// </summary>
    public partial class PredictiveRouterSettingsUserControl
    {
        /// <summary>
        /// One tick is enough: the tick closes the popup, and the popup's Closed handler stops this
        /// timer.
        /// </summary>
        private DispatcherTimer m_DispatcherTimer;
        private readonly System.Windows.Media.Animation.Storyboard m_WarningAddingBandStoryboard;

        /// <summary>
        /// Initializes a new instance of the <see cref="LorlaTo.Views.Planning.PredictiveRouterSettingsUserControl"/> class.
        /// Interaction logic for PredictiveRouterSettingsUserControl.xaml.
        /// </summary>
        public PredictiveRouterSettingsUserControl()
        {
            InitializeComponent();

            m_DispatcherTimer = new DispatcherTimer();
            m_DispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
            m_DispatcherTimer.Interval = new TimeSpan(0, 0, 10);

            // Built in code with SetTarget, so it animates the Opacity of the WarningAddingBand
            // element itself from 0 to 1 over 0.5 s.
            m_WarningAddingBandStoryboard = new System.Windows.Media.Animation.Storyboard();
            var opacityAnimation = new System.Windows.Media.Animation.DoubleAnimation() { Duration = TimeSpan.FromSeconds(0.5), From = 0, To = 1 };
            System.Windows.Media.Animation.Storyboard.SetTarget(opacityAnimation, WarningAddingBand);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(opacityAnimation, new System.Windows.PropertyPath(System.Windows.UIElement.OpacityProperty));
            m_WarningAddingBandStoryboard.Children.Add(opacityAnimation);
        }

        private void WarningAddingBandPopup_Opened(object sender, EventArgs args)
        {
            m_WarningAddingBandStoryboard.Begin();
            m_DispatcherTimer.Start();
        }

        private void WarningAddingBandPopup_Closed(object sender, EventArgs args)
        {
            // Stopping the storyboard removes the animated opacity until the next Begin.
            m_WarningAddingBandStoryboard.Stop();
            m_DispatcherTimer.Stop();
        }

        private void DispatcherTimer_Tick(object sender, EventArgs args)
        {
            // Setting IsOpen to false raises Closed, which stops the timer and the fade.
            WarningAddingBandPopup.IsOpen = false;
        }
    }
}
