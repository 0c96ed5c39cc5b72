using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;

using LorlaTo.Views.Controls;

namespace LorlaTo.Views
{
    #region Documentation
    /// <summary>
    /// Interaction logic for InspectorRssinoiseChartUserControl.xaml
    /// </summary>
    #endregion
    public partial class InspectorRssiNoiseChartUserControl : UserControl
    {
        #region Private Fields
        /// <summary>
        /// Set on a left press only while the scrollbar is enabled; mouse moves scroll the chart
        /// only while this is true.
        /// </summary>
        private bool m_IsDraggingEnabled;
        /// <summary>
        /// Becomes true after any move during a press, so the following release skips point
        /// selection.
        /// </summary>
        private bool m_IsDragged;
        /// <summary>
        /// The last pointer position in chart coordinates, replaced on every move so each move
        /// scrolls only by its own offset.
        /// </summary>
        private Point m_DragPosition;
        #endregion

        #region Constructors

        public InspectorRssiNoiseChartUserControl()
        {
            // Initialization
            m_IsDraggingEnabled = false;
            m_IsDragged = false;
            m_DragPosition = new Point();

            InitializeComponent();
        }
        #endregion

        #region Event Handlers
        private void RssiChart_MouseDown(object sender, MouseButtonEventArgs args)
        {
            // Capture mouse when left button was down in chart control
            if ((sender is IInputElement element) && (args.ChangedButton == MouseButton.Left) && Chart_ScrollBar.IsEnabled)
            {
                m_IsDraggingEnabled = true;
                m_IsDragged         = false;
                m_DragPosition      = args.GetPosition(element);

                // Capturing keeps move and up events coming to the chart even when the pointer
                // leaves it during a drag.
                Mouse.Capture(element);
            }
        }

        private void RssiChart_MouseMove(object sender, MouseEventArgs args)
        {
            // Scroll chart horizontally when left mouse button was clicked in chart control and mouse moved
            if ((sender is IInputElement element) && (m_IsDraggingEnabled == true))
            {
                Point point = args.GetPosition(element);
                // Converts dragged pixels into scroll units as ViewportSize over the chart width.
                // Example: dragging 50 px left on a 500 px wide chart with viewport 10 raises
                // Value by 1.
                double newValue = Chart_ScrollBar.Value + ((m_DragPosition.X - point.X) * (Chart_ScrollBar.ViewportSize / Chart_RssiChart.ViewportDestinationRect.Width));
                Chart_ScrollBar.Value = Math.Max(Chart_ScrollBar.Minimum, Math.Min(newValue, Chart_ScrollBar.Maximum));

                m_IsDragged    = true;
                m_DragPosition = point;
            }
        }

        private void RssiChart_MouseUp(object sender, MouseButtonEventArgs args)
        {
            // Select point in chart or end drag action when left mouse button was released in chart control
            if ((sender is IInputElement element) && (args.ChangedButton == MouseButton.Left))
            {
                if (m_IsDragged == false)
                {
                    Point point = args.GetPosition(element);
                    Chart_RssiChart.SelectInPoint(point);
                }

                // Capture is released whenever a drag was armed, even if the scrollbar has been
                // disabled since MouseDown.
                if (m_IsDraggingEnabled == true)
                {
                    m_IsDraggingEnabled = false;
                    m_IsDragged         = false;
                    m_DragPosition      = new Point();

                    Mouse.Capture(null);
                }
            }
        }

        private void RssiChart_MouseWheel(object sender, MouseWheelEventArgs args)
        {
            // Scroll chart horizontally when left shift or right shift was pressed and mouse wheel was rolled
            if (Chart_ScrollBar.IsEnabled == true)
            {
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    // Each 120-unit wheel notch moves Value by one SmallChange. A delta of +120
                    // moves it back by one step, and -120 moves it forward by one.
                    double newValue = Chart_ScrollBar.Value + (Chart_ScrollBar.SmallChange * (args.Delta / -120));
                    Chart_ScrollBar.Value = Math.Max(Chart_ScrollBar.Minimum, Math.Min(newValue, Chart_ScrollBar.Maximum));
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs args)
        {
            // Disable vertical scroll in parent control
            HwndSource source = PresentationSource.FromVisual(Chart_RssiChart) as HwndSource;
            source?.RemoveHook(Hook_MouseWheel);
            source?.AddHook(Hook_MouseWheel);
        }

        /// <summary>
        /// A window-level hook on the chart's HwndSource. It acts only when the pointer is directly
        /// over the chart and the scrollbar is enabled; all other messages return zero.
        /// </summary>
        private IntPtr Hook_MouseWheel(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            IntPtr lresult = IntPtr.Zero;

            // Scroll chart horizontally when mouse wheel was rolled
            if ((msg == NativeDefinitions.WM_MOUSEWHEEL) && (Chart_RssiChart == Mouse.DirectlyOver) && (Chart_ScrollBar.IsEnabled == true))
            {
                // The wheel delta is the signed high word of wParam, and the short cast keeps its
                // sign. Example: 0xFF88 becomes -120.
                long delta = (short)(((long)wParam >> 16) & 0xFFFF);
                Chart_ScrollBar.Value = Math.Max(Chart_ScrollBar.Minimum, Math.Min(Chart_ScrollBar.Value + (Chart_ScrollBar.SmallChange * (delta / (double)NativeDefinitions.WHEEL_DELTA)), Chart_ScrollBar.Maximum));

                lresult = new IntPtr(1);
                handled = true;
            }

            return lresult;
        }
        #endregion
    }
}
