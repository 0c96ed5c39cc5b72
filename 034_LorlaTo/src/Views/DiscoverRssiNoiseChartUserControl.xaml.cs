using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

using Point = System.Windows.Point;

namespace LorlaTo.Views
{
	/// <summary>
	/// 	Interaction logic for DiscoverRssiNoiseChartUserControl.xaml
	/// </summary>
	public partial class DiscoverRssiNoiseChartUserControl : UserControl
	{
		private Boolean m_IsDraggingEnabled;

		private Boolean m_IsDragged;

		private Point m_DragPosition;

		#region Constructors

		/// <summary>
		/// Initializes a new class instance.
		/// </summary>
		public DiscoverRssiNoiseChartUserControl()
		{
			m_IsDraggingEnabled = false;
			m_IsDragged = false;
			m_DragPosition = new Point();

			InitializeComponent();
		}

		#endregion

		#region Event handling

		/// <summary>
		/// Called when mouse is down on the chart.
		/// </summary>
		/// <param name="sender"> Sender object. </param>
		/// <param name="args"> <see cref="MouseButtonEventArgs" /> describing the conditions under which the event occurred. </param>
		private void RssiChart_MouseDown(Object sender, MouseButtonEventArgs args)
		{
			IInputElement inputElement = sender as IInputElement;

			// Dragging only starts when the chart can scroll; otherwise the press is left for a
			// click selection on release.
			if (inputElement != null && args.ChangedButton == MouseButton.Left && Chart_ScrollBar.IsEnabled == true)
			{
				m_IsDraggingEnabled = true;
				m_IsDragged = false;
				m_DragPosition = args.GetPosition(inputElement);
				// Capture keeps move and up events coming to the chart even when the pointer
				// leaves it mid-drag.
				Mouse.Capture(inputElement);
			}
		}

		/// <summary>
		/// Called when mouse is moved on the chart.
		/// </summary>
		/// <param name="sender"> Sender object. </param>
		/// <param name="args"> <see cref="MouseEventArgs" /> describing the conditions under which the event occurred. </param>
		private void RssiChart_MouseMove(Object sender, MouseEventArgs args)
		{
			IInputElement inputElement = sender as IInputElement;

			if (inputElement != null && m_IsDraggingEnabled == true)
			{
				Point mousePosition = args.GetPosition(inputElement);
				// Converts the pixel drag distance into scroll units: with ViewportSize 10 over a
				// 500 pixel wide chart, dragging 50 pixels left moves the value by 1.
				Double value = Chart_ScrollBar.Value + ((m_DragPosition.X - mousePosition.X) * (Chart_ScrollBar.ViewportSize / Chart_RssiChart.ViewportDestinationRect.Width));

				// Clamped so a long drag stops at either end of the range.
				Chart_ScrollBar.Value = Math.Max(Chart_ScrollBar.Minimum, Math.Min(value, Chart_ScrollBar.Maximum));
				// Marks the press as a drag so that releasing the button does not also select a
				// point.
				m_IsDragged = true;
				m_DragPosition = mousePosition;
			}
		}

		/// <summary>
		/// Called when mouse is up on the chart.
		/// </summary>
		/// <param name="sender"> Sender object. </param>
		/// <param name="args"> <see cref="MouseButtonEventArgs" /> describing the conditions under which the event occurred. </param>
		private void RssiChart_MouseUp(Object sender, MouseButtonEventArgs args)
		{
			IInputElement inputElement = sender as IInputElement;

			if (inputElement != null && args.ChangedButton == MouseButton.Left)
			{
				// A press and release with no movement counts as a click and selects the item
				// under the pointer.
				if (m_IsDragged == false)
				{
					Point mousePosition = args.GetPosition(inputElement);

					Chart_RssiChart.SelectInPoint(mousePosition);
				}

				// Capture and drag state are reset whenever a drag was armed, even if the scroll bar
				// has been disabled since the press.
				if (m_IsDraggingEnabled == true)
				{
					m_IsDraggingEnabled = false;
					m_IsDragged = false;
					m_DragPosition = new Point();
					Mouse.Capture(null);
				}
			}
		}

		/// <summary>
		/// Called when user scrolls mouse wheel on the chart.
		/// </summary>
		/// <param name="sender"> Sender object. </param>
		/// <param name="args"> <see cref="MouseWheelEventArgs" /> describing the conditions under which the event occurred. </param>
		private void RssiChart_MouseWheel(Object sender, MouseWheelEventArgs args)
		{
			if (Chart_ScrollBar.IsEnabled == true)
			{
				if (Keyboard.IsKeyDown(Key.LeftShift) == true || Keyboard.IsKeyDown(Key.RightShift) == true)
				{
					// Shift plus wheel scrolls sideways. Integer division means one standard notch
					// of 120 moves by exactly one SmallChange, and partial deltas below 120 move
					// nothing.
					Double value = Chart_ScrollBar.Value + (Chart_ScrollBar.SmallChange * (args.Delta / -120));

					Chart_ScrollBar.Value = Math.Max(Chart_ScrollBar.Minimum, Math.Min(value, Chart_ScrollBar.Maximum));
				}
			}
		}

		/// <summary>
		/// Called when user control is loaded.
		/// </summary>
		/// <param name="sender"> Sender object. </param>
		/// <param name="args"> <see cref="RoutedEventArgs" /> describing the conditions under which the event occurred. </param>
		private void UserControl_Loaded(Object sender, RoutedEventArgs args)
		{
			// The hook is attached to the window's message source because WPF raises no event for
			// the horizontal wheel.
			HwndSource hwndSource = PresentationSource.FromVisual(Chart_RssiChart) as HwndSource;

			if (hwndSource != null)
			{
				hwndSource?.RemoveHook(new HwndSourceHook(Hook_MouseWheel));
				hwndSource?.AddHook(new HwndSourceHook(Hook_MouseWheel));
			}
		}

		/// <summary>
		/// Scrolls the chart when the horizontal mouse wheel is used over it.
		/// </summary>
		/// <param name="hwnd"> Window handle. </param>
		/// <param name="msg"> Window message. </param>
		/// <param name="wParam"> Message word parameter. </param>
		/// <param name="lParam"> Message long parameter. </param>
		/// <param name="handled"> Whether the message was handled. </param>
		/// <returns> 1 when the message was processed, otherwise zero. </returns>
		private IntPtr Hook_MouseWheel(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
		{
			IntPtr retVal = IntPtr.Zero;

			// 0x20E is the horizontal wheel window message. It is acted on only while the pointer
			// is directly over the chart.
			if (msg == 0x20E && Chart_RssiChart == Mouse.DirectlyOver && Chart_ScrollBar.IsEnabled == true)
			{
				// The high word of wParam holds the signed wheel delta, so it is cast to Int16 to
				// keep its sign.
				Int64 delta = (Int16)((wParam.ToInt64() >> 16) & 0xFFFF);

				Chart_ScrollBar.Value = Math.Max(Chart_ScrollBar.Minimum, Math.Min(Chart_ScrollBar.Value + (Chart_ScrollBar.SmallChange * (delta / 120.0)), Chart_ScrollBar.Maximum));
				// Returning 1 reports the message as processed. The handled flag is left
				// unchanged, so other hooks still see it.
				retVal = (IntPtr)1;
			}
			return retVal;
		}

		#endregion
	}
}
