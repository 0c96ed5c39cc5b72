using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Provides attached properties and methods for making
    /// a scroll bar behave in a visually intuitive manner.
    /// </summary>
    public sealed class ScrollBarBehavior
    {
        /// <summary>
        /// The thickness in which
        /// a scroll bar is expanded.
        /// </summary>
        public const double EXPANDED_THICKNESS = 12;

        /// <summary>
        /// The duration between the time
        /// that a scroll bar is capable of
        /// expanding or collapsing before an animation starts.
        /// </summary>
        private static readonly TimeSpan s_TransitionDelay = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// The duration of the time
        /// that it takes a scroll bar to expand or collapse.
        /// </summary>
        private static readonly TimeSpan s_TransitionDuration = TimeSpan.FromMilliseconds(150);

        /// <summary>
        /// The identifier for the "Instance" attached property.
        /// </summary>
        private static readonly DependencyProperty s_InstanceProperty = DependencyProperty.RegisterAttached(
            "Instance",
            typeof(ScrollBarBehavior),
            typeof(ScrollBarBehavior));

        /// <summary>
        /// The identifier for the <see cref="IsEnabled"/> attached property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled",
            typeof(bool),
            typeof(ScrollBarBehavior),
            new PropertyMetadata(false, OnIsEnabledChanged));

        /// <summary>
        /// The identifier for the <see cref="LimitWidthOnExpansion"/> attached property.
        /// </summary>
        public static readonly DependencyProperty LimitWidthOnExpansionProperty = DependencyProperty.RegisterAttached(
            "LimitWidthOnExpansion",
            typeof(bool),
            typeof(ScrollBarBehavior),
            new PropertyMetadata(false));

        /// <summary>
        /// The identifier for the <see cref="Progress"/> attached property.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty = DependencyProperty.RegisterAttached(
            "Progress",
            typeof(double),
            typeof(ScrollBarBehavior),
            new PropertyMetadata(0.0, OnProgressChanged));

        /// <summary>
        /// The identifier for the <see cref="IsInteractive"/> read-only attached property.
        /// </summary>
        private static readonly DependencyPropertyKey s_IsInteractivePropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "IsInteractive",
            typeof(bool),
            typeof(ScrollBarBehavior),
            new PropertyMetadata(false));

        /// <summary>
        /// The identifier for the <see cref="IsInteractive"/> attached property.
        /// </summary>
        public static readonly DependencyProperty IsInteractiveProperty = s_IsInteractivePropertyKey.DependencyProperty;

        /// <summary>
        /// The identifier for the <see cref="ReservedSpace"/> read-only attached property.
        /// </summary>
        private static readonly DependencyPropertyKey s_ReservedSpacePropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "ReservedSpace",
            typeof(double),
            typeof(ScrollBarBehavior),
            new PropertyMetadata(0.0));

        /// <summary>
        /// The identifier for the <see cref="ReservedSpace"/> attached property.
        /// </summary>
        public static readonly DependencyProperty ReservedSpaceProperty = s_ReservedSpacePropertyKey.DependencyProperty;

        /// <summary>
        /// The identifier for the <see cref="ThumbThickness"/> read-only attached property.
        /// </summary>
        private static readonly DependencyPropertyKey s_ThumbThicknessPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "ThumbThickness",
            typeof(double),
            typeof(ScrollBarBehavior),
            new PropertyMetadata(3.0));

        /// <summary>
        /// The identifier for the <see cref="ThumbThickness"/> attached property.
        /// </summary>
        public static readonly DependencyProperty ThumbThicknessProperty = s_ThumbThicknessPropertyKey.DependencyProperty;

        /// <summary>
        /// The identifier for the <see cref="ThumbCornerRadius"/> read-only attached property.
        /// </summary>
        private static readonly DependencyPropertyKey s_ThumbCornerRadiusPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "ThumbCornerRadius",
            typeof(CornerRadius),
            typeof(ScrollBarBehavior),
            new PropertyMetadata(new CornerRadius(1.5)));

        /// <summary>
        /// The identifier for the <see cref="ThumbCornerRadius"/> attached property.
        /// </summary>
        public static readonly DependencyProperty ThumbCornerRadiusProperty = s_ThumbCornerRadiusPropertyKey.DependencyProperty;

        /// <summary>
        /// The identifier for the <see cref="ThumbOpacity"/> read-only attached property.
        /// </summary>
        private static readonly DependencyPropertyKey s_ThumbOpacityPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "ThumbOpacity",
            typeof(double),
            typeof(ScrollBarBehavior),
            new PropertyMetadata(0.4));

        /// <summary>
        /// The identifier for the <see cref="ThumbOpacity"/> attached property.
        /// </summary>
        public static readonly DependencyProperty ThumbOpacityProperty = s_ThumbOpacityPropertyKey.DependencyProperty;

        /// <summary>
        /// The identifier for the <see cref="PressedThumbOpacity"/> read-only attached property.
        /// </summary>
        private static readonly DependencyPropertyKey s_PressedThumbOpacityPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "PressedThumbOpacity",
            typeof(double),
            typeof(ScrollBarBehavior),
            new PropertyMetadata(0.8));

        /// <summary>
        /// The identifier for the <see cref="PressedThumbOpacity"/> attached property.
        /// </summary>
        public static readonly DependencyProperty PressedThumbOpacityProperty = s_PressedThumbOpacityPropertyKey.DependencyProperty;

        /// <summary>
        /// The identifier for the <see cref="MaximumViewerWidth"/> read-only attached property.
        /// </summary>
        private static readonly DependencyPropertyKey s_MaximumViewerWidthPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "MaximumViewerWidth",
            typeof(double),
            typeof(ScrollBarBehavior),
            new PropertyMetadata(double.PositiveInfinity));

        /// <summary>
        /// The identifier for the <see cref="MaximumViewerWidth"/> attached property.
        /// </summary>
        public static readonly DependencyProperty MaximumViewerWidthProperty = s_MaximumViewerWidthPropertyKey.DependencyProperty;

        /// <summary>
        /// The <see cref="System.Windows.Controls.Primitives.ScrollBar"/> that
        /// the <see cref="ScrollBarBehavior"/> is attached to.
        /// </summary>
        private readonly ScrollBar m_ScrollBar;

        /// <summary>
        /// The <see cref="DispatcherTimer"/> used to determine
        /// when a scroll bar should be expanded or collapsed.
        /// </summary>
        private readonly DispatcherTimer m_Timer;

        /// <summary>
        /// The <see cref="DispatcherOperation"/> used to
        /// reset a scroll bar when it becomes hidden.
        /// </summary>
        private DispatcherOperation m_VisibilityUpdate;

        /// <summary>
        /// Whether the <see cref="ScrollBarBehavior"/> is attached to its scroll bar.
        /// </summary>
        private bool m_IsAttached;

        /// <summary>
        /// Whether the scroll bar is expanded.
        /// </summary>
        private bool m_IsExpanded;

        /// <summary>
        /// Whether the scroll bar is being expanded or collapsed in an animation.
        /// </summary>
        private bool m_IsAnimating;

        /// <summary>
        /// The target state of the scroll bar if it is
        /// being expanded or collapsed in an animation.
        /// </summary>
        private bool m_TargetExpanded;

        /// <summary>
        /// Initializes a new <see cref="ScrollBarBehavior"/> with the specified scroll bar.
        /// </summary>
        /// <param name="scrollBar">
        /// The <see cref="ScrollBar"/> to attach the new <see cref="ScrollBarBehavior"/> to.
        /// </param>
        private ScrollBarBehavior(ScrollBar scrollBar)
        {
            // The behavior keeps a strong reference to its scroll bar, and the scroll bar holds
            // this instance through the private Instance attached property, so both live and die
            // together.
            m_ScrollBar = scrollBar;

            // Input priority lets the delayed tick run ahead of lower-priority layout and render
            // work, so a pending expand or collapse is not held back by a busy dispatcher.
            m_Timer = new DispatcherTimer(DispatcherPriority.Input, scrollBar.Dispatcher)
            {
                Interval = s_TransitionDelay
            };

            // This handler stays subscribed across Attach and Detach cycles and is removed only
            // when IsEnabled is turned off.
            m_Timer.Tick += Timer_Tick;

            m_ScrollBar.Loaded += ScrollBar_Loaded;
            m_ScrollBar.Unloaded += ScrollBar_Unloaded;

            // If the scroll bar is already loaded when the behavior is enabled, the Loaded event
            // has passed, so attaching here is the only way to start listening.
            if (m_ScrollBar.IsLoaded)
            {
                Attach();
            }
        }

        /// <summary>
        /// Gets whether enhanced support for
        /// intuitive behavior is enabled for a specified scroll bar.
        /// </summary>
        /// <param name="element">
        /// The scroll bar from which to retrieve whether
        /// enhanced support for intuitive behavior is enabled.
        /// </param>
        /// <returns>
        /// Whether enhanced support for
        /// intuitive behavior is enabled for the specified scroll bar.
        /// </returns>
        public static bool GetIsEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(ScrollBarBehavior.IsEnabledProperty);
        }

        /// <summary>
        /// Sets whether enhanced support for
        /// intuitive behavior is enabled for a specified scroll bar.
        /// </summary>
        /// <param name="element">
        /// The scroll bar on which to set whether
        /// enhanced support for intuitive behavior is enabled.
        /// </param>
        /// <param name="value">
        /// Whether enhanced support for intuitive
        /// behavior is enabled for the specified scroll bar.
        /// </param>
        public static void SetIsEnabled(DependencyObject element, bool value)

        {
            element.SetValue(ScrollBarBehavior.IsEnabledProperty, value);
        }

        /// <summary>
        /// Gets whether a viewer attached to a specified scroll bar
        /// can have its width limited when the scroll bar is expanded.
        /// </summary>
        /// <param name="element">
        /// The scroll bar from which to retrieve whether
        /// its attached viewer can have its width limited when it is expanded.
        /// <returns>
        /// Whether a viewer attached to the specified scroll bar
        /// can have its width limited when the scroll bar is expanded.
        /// </returns>
        public static bool GetLimitWidthOnExpansion(DependencyObject element)
        {
            return (bool)element.GetValue(LimitWidthOnExpansionProperty);
        }

        /// <summary>
        /// Sets whether a viewer attached to a specified scroll bar
        /// can have its width limited when the scroll bar is expanded.
        /// </summary>
        /// <param name="element">
        /// The scroll bar on which to set whether
        /// its attached viewer can have its width limited when it is expanded.
        /// </param>
        /// <param name="value">
        /// Whether a viewer attached to the specified scroll bar
        /// can have its width limited when the scroll bar is expanded.
        /// </param>
        public static void SetLimitWidthOnExpansion(DependencyObject element, bool value)
        {
            element.SetValue(ScrollBarBehavior.LimitWidthOnExpansionProperty, value);
        }

        /// <summary>
        /// Gets the progress of a specified scroll bar's transition animation.
        /// </summary>
        /// <param name="element">
        /// The scroll bar from which to retrieve its transition animation progress.
        /// </param>
        /// <returns>
        /// The progress of the specified scroll bar's transition animation.
        /// </returns>
        public static double GetProgress(DependencyObject element)
        {
            return (double)element.GetValue(ScrollBarBehavior.ProgressProperty);
        }

        /// <summary>
        /// Sets the progress of a specified scroll bar's transition animation.
        /// </summary>
        /// <param name="element">
        /// The scroll bar on which to set its transition animation progress.
        /// </param>
        /// <param name="value">
        /// The new progress of the specified scroll bar's transition animation.
        /// </param>
        public static void SetProgress(DependencyObject element, double value)
        {
            element.SetValue(ScrollBarBehavior.ProgressProperty, value);
        }

        /// <summary>
        /// Gets whether a specified scroll bar is partially or fully expanded.
        /// </summary>
        /// <param name="element">
        /// The scroll bar from which to retrieve whether
        /// it is partially or fully expanded.
        /// </param>
        /// <returns>
        /// Whether the specified scroll bar is partially or fully expanded.
        /// </returns>
        public static bool GetIsInteractive(DependencyObject element)
        {
            return (bool)element.GetValue(ScrollBarBehavior.IsInteractiveProperty);
        }

        /// <summary>
        /// Gets the space reserved by a specified scroll bar in its current state.
        /// </summary>
        /// <param name="element">
        /// The scroll bar from which to retrieve the space reserved by it in its current state.
        /// </param>
        /// <returns>
        /// The space reserved by the specified scroll bar in its current state.
        /// </returns>
        public static double GetReservedSpace(DependencyObject element)
        {
            return (double)element.GetValue(ScrollBarBehavior.ReservedSpaceProperty);
        }

        /// <summary>
        /// Gets the thickness of a specified scroll bar's thumb in its current state.
        /// </summary>
        /// <param name="element">
        /// The scroll bar from which to retrieve the thickness
        /// of its thumb in its current state.
        /// </param>
        /// <returns>
        /// The thickness of the specified scroll bar's thumb in its current state.
        /// </returns>
        public static double GetThumbThickness(DependencyObject element)
        {
            return (double)element.GetValue(ScrollBarBehavior.ThumbThicknessProperty);
        }

        /// <summary>
        /// Gets the corner radius of a specified scroll bar's thumb in its current state.
        /// </summary>
        /// <param name="element">
        /// The scroll bar from which to retrieve the corner radius
        /// of its thumb in its current state.
        /// </param>
        /// <returns>
        /// The corner radius of the specified scroll bar's thumb in its current state.
        /// </returns>
        public static CornerRadius GetThumbCornerRadius(DependencyObject element)
        {
            return (CornerRadius)element.GetValue(ScrollBarBehavior.ThumbCornerRadiusProperty);
        }

        /// <summary>
        /// Gets the opacity of a specified scroll bar's unhovered and unpressed thumb.
        /// </summary>
        /// <param name="element">
        /// The scroll bar from which to retrieve the opacity
        /// of its unhovered and unpressed thumb.
        /// </param>
        /// <returns>
        /// The opacity of the specified scroll bar's 
        /// unhovered and unpressed thumb.
        /// </returns>
        public static double GetThumbOpacity(DependencyObject element)
        {
            return (double)element.GetValue(ScrollBarBehavior.ThumbOpacityProperty);
        }

        /// <summary>
        /// Gets the opacity of a specified scroll bar's pressed thumb.
        /// </summary>
        /// <param name="element">
        /// The scroll bar from which to retrieve the opacity
        /// of its thumb when it is pressed.
        /// </param>
        /// <returns>
        /// The opacity of the specified scroll bar's thumb when it is pressed.
        /// </returns>
        public static double GetPressedThumbOpacity(DependencyObject element)
        {
            return (double)element.GetValue(ScrollBarBehavior.PressedThumbOpacityProperty);
        }

        /// <summary>
        /// Gets the maximum width of a viewer attached to a specified scroll bar.
        /// </summary>
        /// <param name="element">
        /// The scroll bar from which to retrieve the maximum width
        /// of the viewer attached to it.
        /// </param>
        /// <returns>
        /// The maximum width of the viewer attached to the specified scroll bar.
        /// </returns>
        public static double GetMaximumViewerWidth(DependencyObject element)
        {
            return (double)element.GetValue(ScrollBarBehavior.MaximumViewerWidthProperty);
        }

        /// <summary>
        /// Attaches the <see cref="ScrollBarBehavior"/> to its scroll bar.
        /// </summary>
        private void Attach()
        {
            // Loaded can be raised several times, for example after re-parenting. The flag keeps
            // the input handlers from being subscribed twice.
            if (!m_IsAttached)
            {
                m_IsAttached = true;

                m_ScrollBar.MouseEnter += ScrollBar_MouseChanged;
                m_ScrollBar.MouseLeave += ScrollBar_MouseChanged;
                m_ScrollBar.IsMouseCaptureWithinChanged += ScrollBar_IsMouseCaptureWithinChanged;
                m_ScrollBar.IsVisibleChanged += ScrollBar_IsVisibleChanged;
                m_ScrollBar.IsEnabledChanged += ScrollBar_IsEnabledChanged;

                // Starts the delay right away when the pointer is already over the bar at the
                // moment it loads.
                UpdatePendingTransition();
            }
        }

        /// <summary>
        /// Detaches the <see cref="ScrollBarBehavior"/> from its scroll bar.
        /// </summary>
        private void Detach()
        {
            if (m_IsAttached)
            {
                m_IsAttached = false;

                m_ScrollBar.MouseEnter -= ScrollBar_MouseChanged;
                m_ScrollBar.MouseLeave -= ScrollBar_MouseChanged;
                m_ScrollBar.IsMouseCaptureWithinChanged -= ScrollBar_IsMouseCaptureWithinChanged;
                m_ScrollBar.IsVisibleChanged -= ScrollBar_IsVisibleChanged;
                m_ScrollBar.IsEnabledChanged -= ScrollBar_IsEnabledChanged;
            }

            // Reset runs even when the behavior was not attached, so a disabled or unloaded bar
            // always returns to the collapsed progress of 0.
            Reset();
        }

        /// <summary>
        /// Resets the scroll bar to its normal state.
        /// </summary>
        private void Reset()
        {
            m_Timer.Stop();

            m_VisibilityUpdate?.Abort();
            m_VisibilityUpdate = null;

            // The running animation must be removed before the local value is set. Otherwise the
            // animated value would keep overriding the SetProgress call on the next line.
            m_ScrollBar.BeginAnimation(ProgressProperty, null);
            SetProgress(m_ScrollBar, 0);

            m_ScrollBar.SetValue(ScrollBarBehavior.s_IsInteractivePropertyKey, false);

            m_IsAnimating = false;
            m_IsExpanded = false;
            m_TargetExpanded = false;
        }

        /// <summary>
        /// Gets whether the scroll bar should currently be expanded.
        /// </summary>
        private bool ShouldExpand()
        {
            // A mouse capture inside the bar, such as dragging the thumb, keeps it expanded even
            // after the pointer leaves its bounds.
            return m_ScrollBar.IsEnabled
                && (m_ScrollBar.IsMouseOver
                 || m_ScrollBar.IsMouseCaptureWithin);
        }

        /// <summary>
        /// Updates whether a transition animation can be performed, 
        /// starting one if possible.
        /// </summary>
        private void UpdatePendingTransition()
        {
            // While an animation runs, no timer is started. Animation_Completed calls this again,
            // so a change of hover during the animation is picked up once the animation ends.
            if (m_IsAttached && !m_IsAnimating)
            {
                // The timer is stopped both when the bar is hidden and when the hover state
                // already matches the current state. A brief hover shorter than the delay
                // therefore never starts a transition.
                if (!m_ScrollBar.IsVisible || ShouldExpand() == m_IsExpanded)
                {
                    m_Timer.Stop();
                }
                else if (!m_Timer.IsEnabled)
                {
                    m_Timer.Start();
                }
            }
        }

        /// <summary>
        /// Updates the <see cref="ScrollBarBehavior"/> to match
        /// the <see cref="UIElement.IsVisible"/> property of its scroll bar.
        /// </summary>
        private void UpdateVisibility()
        {
            // Cleared first so that later IsVisible changes can queue a new update.
            m_VisibilityUpdate = null;

            if (m_IsAttached)
            {
                if (!m_ScrollBar.IsVisible)
                {
                    Reset();
                }
                else
                {
                    UpdatePendingTransition();
                }
            }
        }

        /// <summary>
        /// Starts an animation that causes the scroll bar 
        /// to either go from a collapsed state to an expanded one or vice versa.
        /// </summary>
        private void StartTransition()
        {
            // The target is sampled when the animation starts. A later change is handled only
            // after completion, through UpdatePendingTransition.
            m_TargetExpanded = ShouldExpand();
            m_IsAnimating = true;

            // The bar is reported as interactive for the whole animation in either direction. It
            // falls back to false only after a collapse completes.
            m_ScrollBar.SetValue(ScrollBarBehavior.s_IsInteractivePropertyKey, true);

            // The animation starts from the current progress rather than 0 or 1, so a transition
            // picks up from wherever the previous value was left.
            DoubleAnimation animation = new DoubleAnimation(GetProgress(m_ScrollBar), m_TargetExpanded ? 1 : 0, s_TransitionDuration);
            animation.Completed += Animation_Completed;

            m_ScrollBar.BeginAnimation(ProgressProperty, animation);
        }

        /// <summary>
        /// Called when the value of the <see cref="IsEnabledProperty"/>
        /// attached property for a <see cref="ScrollBar"/> has changed.
        /// </summary>
        /// <param name="element">
        /// The <see cref="ScrollBar"/> for which the attached property has changed.
        /// </param>
        /// <param name="args">
        /// Additional information about the change.
        /// </param>
        private static void OnIsEnabledChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            ScrollBar scrollBar = element as ScrollBar;
            if (scrollBar != null)
            {
                if ((bool)args.NewValue)
                {
                    // Each time the property becomes true, a new instance replaces the stored one
                    // without detaching the old instance.
                    scrollBar.SetValue(ScrollBarBehavior.s_InstanceProperty, new ScrollBarBehavior(scrollBar));
                }
                else
                {
                    ScrollBarBehavior instance = scrollBar.GetValue(ScrollBarBehavior.s_InstanceProperty) as ScrollBarBehavior;
                    if (instance != null)
                    {
                        // Detach removes the input handlers. Loaded, Unloaded and Tick are
                        // separate subscriptions and must also be removed so the instance stops
                        // reacting.
                        instance.Detach();

                        scrollBar.Loaded -= instance.ScrollBar_Loaded;
                        scrollBar.Unloaded -= instance.ScrollBar_Unloaded;

                        instance.m_Timer.Tick -= instance.Timer_Tick;

                        scrollBar.ClearValue(ScrollBarBehavior.s_InstanceProperty);
                    }
                }
            }
        }

        /// <summary>
        /// Called when the value of the <see cref="ProgressProperty"/>
        /// attached property for an element has changed.
        /// </summary>
        /// <param name="element">
        /// The element for which the attached property has changed.
        /// </param>
        /// <param name="args">
        /// Additional information about the change.
        /// </param>
        private static void OnProgressChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            double progress = (double)args.NewValue;
            // The thumb grows linearly from 3 when collapsed to 6 when expanded. For example,
            // progress 0.5 gives 4.5, with a corner radius of 2.25.
            double thumbThickness = 3 + (3 * progress);

            // At 0 the width limit is lifted again. While the value is greater than 0, the first
            // captured width is kept, because infinity is the only value that gets replaced.
            if (progress <= 0)
            {
                element.SetValue(ScrollBarBehavior.s_MaximumViewerWidthPropertyKey, double.PositiveInfinity);
            }
            else if (double.IsPositiveInfinity(ScrollBarBehavior.GetMaximumViewerWidth(element))
                && element is ScrollBar s && s.Orientation == Orientation.Vertical
                && s.TemplatedParent is ScrollViewer v
                && ScrollBarBehavior.GetLimitWidthOnExpansion(v) && 0 < v.ActualWidth)
            {
                element.SetValue(ScrollBarBehavior.s_MaximumViewerWidthPropertyKey, v.ActualWidth);
            }

            // The reserved space runs from 0 to EXPANDED_THICKNESS, which is 12. For example,
            // progress 0.25 reserves 3.
            element.SetValue(ScrollBarBehavior.s_ReservedSpacePropertyKey, ScrollBarBehavior.EXPANDED_THICKNESS * progress);
            element.SetValue(ScrollBarBehavior.s_ThumbThicknessPropertyKey, thumbThickness);
            element.SetValue(ScrollBarBehavior.s_ThumbCornerRadiusPropertyKey, new CornerRadius(thumbThickness / 2));
            // Opacity runs from 0.4 to 0.45 and the pressed opacity from 0.8 to 0.9 over the full
            // progress range. These match the registered defaults at progress 0.
            element.SetValue(ScrollBarBehavior.s_ThumbOpacityPropertyKey, 0.4 + (0.05 * progress));
            element.SetValue(ScrollBarBehavior.s_PressedThumbOpacityPropertyKey, 0.8 + (0.1 * progress));
        }

        /// <summary>
        /// Called when a scroll bar becomes Loaded.
        /// </summary>
        /// <param name="sender">
        /// The scroll box whose <see cref="FrameworkElement.Loaded"/> event was raised.
        /// </param>
        /// <param name="args">
        /// Additional information about the event.
        /// </param>
        private void ScrollBar_Loaded(object sender, RoutedEventArgs args)
        {
            Attach();
        }

        /// <summary>
        /// Called when a scroll bar becomes Unloaded.
        /// </summary>
        /// <param name="sender">
        /// The scroll box whose <see cref="FrameworkElement.Unloaded"/> event was raised.
        /// </param>
        /// <param name="args">
        /// Additional information about the event.
        /// </param>
        private void ScrollBar_Unloaded(object sender, RoutedEventArgs args)
        {
            Detach();
        }

        /// <summary>
        /// Called when the <see cref="UIElement.IsMouseOver"/>
        /// property of a scroll bar has changed.
        /// </summary>
        /// <param name="element">
        /// The scroll bar on which the event occurred.
        /// </param>
        /// <param name="args">
        /// Additional information about the event.
        /// </param>
        private void ScrollBar_MouseChanged(object element, System.Windows.Input.MouseEventArgs args)
        {
            UpdatePendingTransition();
        }

        /// <summary>
        /// Called when the <see cref="UIElement.IsVisible"/>
        /// property of a scroll bar changes.
        /// </summary>
        /// <param name="sender">
        /// The scroll bar on which the event occurred.
        /// </param>
        /// <param name="args">
        /// Additional information about the event.
        /// </param>
        private void ScrollBar_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // Visibility can toggle several times within one pass. Only one deferred update is
            // queued, and it reads the final IsVisible value at Loaded priority.
            if (m_VisibilityUpdate is null)
            {
                m_VisibilityUpdate = m_ScrollBar.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, 
                    new Action(UpdateVisibility));
            }
        }

        /// <summary>
        /// Called when the <see cref="UIElement.IsEnabled"/>
        /// property of a scroll bar changes.
        /// </summary>
        /// <param name="sender">
        /// The scroll bar on which the event occurred.
        /// </param>
        /// <param name="args">
        /// Additional information about the event.
        /// </param>
        private void ScrollBar_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            UpdatePendingTransition();
        }

        /// <summary>
        /// Called when the <see cref="UIElement.IsMouseCaptureWithin"/>
        /// property of a scroll bar changes.
        /// </summary>
        /// <param name="sender">
        /// The scroll bar on which the event occurred.
        /// </param>
        /// <param name="args">
        /// Additional information about the event.
        /// </param>
        private void ScrollBar_IsMouseCaptureWithinChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            UpdatePendingTransition();
        }

        /// <summary>
        /// Called when the <see cref="DispatcherTimer"/>
        /// for a scroll bar has elapsed its delay.
        /// </summary>
        /// <param name="sender">
        /// The <see cref="DispatcherTimer"/> whose <see cref="DispatcherTimer.Tick"/> event was raised.
        /// </param>
        /// <param name="args">
        /// Additional information about the event.
        /// </param>
        private void Timer_Tick(object sender, EventArgs args)
        {
            // The tick acts once per delay. UpdatePendingTransition starts the timer again if it
            // is needed.
            m_Timer.Stop();

            // The condition is checked again because the state may have changed while the timer
            // was running.
            if (m_IsAttached && m_ScrollBar.IsVisible && ShouldExpand() != m_IsExpanded)
            {
                StartTransition();
            }
        }

        /// <summary>
        /// Called when a transition animation on a scroll bar has completed.
        /// </summary>
        /// <param name="sender">
        /// The <see cref="AnimationClock"/> for the animation
        /// whose <see cref="AnimationClock.Completed"/> event was raised.
        /// </param>
        /// <param name="args">
        /// Additional information about the event.
        /// </param>
        private void Animation_Completed(object sender, EventArgs args)
        {
            // Detach or Reset may have run while the clock was still going. In that case the late
            // Completed event must not set a progress value or restart the cycle.
            if (m_IsAttached && m_IsAnimating)
            {
                // The final value is set locally before the animation is removed, so the property
                // does not flash back to its base value in between.
                SetProgress(m_ScrollBar, m_TargetExpanded ? 1.0 : 0.0);
                m_ScrollBar.BeginAnimation(ProgressProperty, null);

                m_IsExpanded = m_TargetExpanded;
                m_IsAnimating = false;

                // After a collapse, the bar is no longer reported as interactive.
                m_ScrollBar.SetValue(ScrollBarBehavior.s_IsInteractivePropertyKey, m_IsExpanded);

                // Starts a new delay if the hover state changed while the animation was running.
                UpdatePendingTransition();
            }
        }
    }
}
