/*
 * Shows a filter popup that opens when the control is pressed. It closes when the user clicks
 * outside both the control and the popup, or when the host window moves, resizes or loses
 * activation. Opening attaches the window-level handlers, and each closing path detaches them, so
 * they stay attached only while IsPopupOpen is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents an application filter control.</para>
    /// </summary>
    public partial class AppFilterControl : UserControl
    {
        /// <summary>
        /// <para>Represents the is popup open dependency property.</para>
        /// </summary>
        public static readonly DependencyProperty IsPopupOpenProperty;

        /// <summary>
        /// <para>Gets or sets whether popup is open or not.</para>
        /// </summary>
        public Boolean IsPopupOpen
        {
            get
            {
                return (Boolean)this.GetValue(IsPopupOpenProperty);
            }
            set
            {
                this.SetValue(IsPopupOpenProperty, value);
            }
        }

        /// <summary>
        /// <para>Initializes new instance of <see cref="AppFilterControl"/> class.</para>
        /// </summary>
        public AppFilterControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// <para>Initializes the <see cref="AppFilterControl"/> control.</para>
        /// </summary>
        static AppFilterControl()
        {
            // The default of false means the popup starts closed.
            var metadata = new FrameworkPropertyMetadata(false);
            IsPopupOpenProperty = DependencyProperty.Register(nameof(IsPopupOpen), typeof(Boolean), typeof(AppFilterControl), metadata);
        }

        private void Control_PreviewMouseDown(Object sender, MouseButtonEventArgs args)
        {
            if (this.IsPopupOpen == false)
            {
                // SetCurrentValue changes the value without replacing any binding set on
                // IsPopupOpen, as SetValue would.
                this.SetCurrentValue(IsPopupOpenProperty, true);
                var window = Window.GetWindow(this);
                // The handler is attached to the whole window, so a press anywhere in it is seen
                // during tunnelling, before the pressed element reacts.
                window.AddHandler(Mouse.PreviewMouseDownEvent, new MouseButtonEventHandler(this.Window_PreviewMouseDown));
                // All three window events route to the same closing handler, which accepts their
                // arguments as plain EventArgs.
                window.LocationChanged += this.Window_Deactivated;
                window.SizeChanged += this.Window_Deactivated;
                window.Deactivated += this.Window_Deactivated;
            }
        }

        private void Window_PreviewMouseDown(Object sender, MouseButtonEventArgs args)
        {
            if (this.IsPopupOpen == true)
            {
                // Each rectangle starts at (0,0) in its own element's coordinates, and each click
                // position is taken relative to that same element. For example, a click at (-5,
                // 10) relative to this control lies outside it.
                var sourceRect = new Rect(this.RenderSize);
                var targetRect = new Rect(this.Filters_Popup.Child.RenderSize);
                if (sourceRect.Contains(args.GetPosition(this)) == false && targetRect.Contains(args.GetPosition(this.Filters_Popup.Child)) == false)
                {
                    this.SetCurrentValue(IsPopupOpenProperty, false);
                    var window = Window.GetWindow(this);
                    // A new delegate still removes the earlier one, because delegates to the same
                    // method and target compare equal.
                    window.RemoveHandler(Mouse.PreviewMouseDownEvent, new MouseButtonEventHandler(this.Window_PreviewMouseDown));
                    window.LocationChanged -= this.Window_Deactivated;
                    window.SizeChanged -= this.Window_Deactivated;
                    window.Deactivated -= this.Window_Deactivated;
                }
            }
        }

        private void Window_Deactivated(Object sender, EventArgs args)
        {
            if (this.IsPopupOpen == true)
            {
                // This teardown matches the outside-click path, so either way of closing leaves no
                // handler attached to the window.
                this.SetCurrentValue(IsPopupOpenProperty, false);
                var window = Window.GetWindow(this);
                window.RemoveHandler(Mouse.PreviewMouseDownEvent, new MouseButtonEventHandler(this.Window_PreviewMouseDown));
                window.LocationChanged -= this.Window_Deactivated;
                window.SizeChanged -= this.Window_Deactivated;
                window.Deactivated -= this.Window_Deactivated;
            }
        }
    }
}
