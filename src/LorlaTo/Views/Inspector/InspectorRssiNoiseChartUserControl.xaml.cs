/*
 * Code-behind that adds drag scrolling, click selection and wheel scrolling to Chart_RssiChart;
 * each of these moves Chart_ScrollBar within its range. A left press arms a drag and captures the
 * mouse, and each move then scrolls by the pointer's travel. A release selects at the pointer only
 * if nothing moved, then clears the drag state. Wheel input arrives through a window-message hook
 * kept from Loaded to Unloaded, and through the routed MouseWheel event while Shift is held.
 */
using System;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Security.Policy;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using LorlaTo.Base;
using LorlaTo.ViewModels.Inspector;

namespace LorlaTo.Views.Inspector
{
	/// <summary>
	/// Interaction logic for InspectorRssiNoiseChartUserControl.xaml
	/// </summary>
	public partial class InspectorRssiNoiseChartUserControl : UserControl
	{
		/// <summary>
		/// Armed by a left press while the scrollbar is enabled; MouseMove scrolls only while this
		/// is set.
		/// </summary>
		private bool m_IsDraggingEnabled;
		/// <summary>
		/// Set by any move during an armed drag, which suppresses selection on release.
		/// </summary>
		private bool m_IsDragged;
		/// <summary>
		/// The last pointer position. It is updated on each MouseMove, so every move scrolls only
		/// by its own increment.
		/// </summary>
		private Point m_DragPosition;
		/// <summary>
		/// The window source that holds the hook, kept so the hook is removed from the same source
		/// it was added to.
		/// </summary>
		private HwndSource m_HwndSource;


		public InspectorRssiNoiseChartUserControl()
		{
			m_IsDraggingEnabled = false;
			m_IsDragged = false;
			m_DragPosition = default;

			m_HwndSource = null;

			InitializeComponent();
		}


		private void RssiChart_MouseDown(object sender, MouseButtonEventArgs args)
		{
			var inputElement = sender as IInputElement;
			if (inputElement != null && args.ChangedButton == MouseButton.Left && Chart_ScrollBar.IsEnabled == true)
			{
				m_IsDraggingEnabled = true;
				m_IsDragged = false;
				m_DragPosition = args.GetPosition(inputElement);
				Mouse.Capture(inputElement);
			}
		}


		private void RssiChart_MouseMove(object sender, MouseEventArgs args)
		{
			var inputElement = sender as IInputElement;
			if (inputElement != null && m_IsDraggingEnabled == true)
			{
				var pointInDestination = args.GetPosition(inputElement);
				// Pixels become scroll units through ViewportSize over the chart's viewport width.
				// A viewport of 10 over 200 px gives 0.05 per px, so dragging 40 px to the left
				// adds 2 to Value.
				var value = Chart_ScrollBar.Value + (m_DragPosition.X - pointInDestination.X) * (Chart_ScrollBar.ViewportSize / Chart_RssiChart.ViewportDestinationRect.Width);
				Chart_ScrollBar.Value = Math.Max(Chart_ScrollBar.Minimum, Math.Min(value, Chart_ScrollBar.Maximum));
				m_IsDragged = true;
				m_DragPosition = pointInDestination;
			}
		}


		private void RssiChart_MouseUp(object sender, MouseButtonEventArgs args)
		{
			var inputElement = sender as IInputElement;
			if (inputElement != null && args.ChangedButton == MouseButton.Left)
			{
				if (m_IsDragged == false)
				{
					var pointInDestination = args.GetPosition(inputElement);
					Chart_RssiChart.SelectInPoint(pointInDestination);
				}

				// The state is reset and capture released only when a drag was armed,
				// even if the scrollbar has been disabled since MouseDown.
				if (m_IsDraggingEnabled == true)
				{
					m_IsDraggingEnabled = false;
					m_IsDragged = false;
					m_DragPosition = default;
					Mouse.Capture(null);
				}
			}
		}


		private void RssiChart_MouseWheel(object sender, MouseWheelEventArgs args)
		{
			if (Chart_ScrollBar.IsEnabled == true)
			{
				if (Keyboard.IsKeyDown(Key.LeftShift) == true || Keyboard.IsKeyDown(Key.RightShift) == true)
				{
					// This is integer division: a delta of 120 gives -1 step and a delta of 60
					// gives 0. So only whole notches scroll, and a positive delta moves the value
					// back.
					var value = Chart_ScrollBar.Value + Chart_ScrollBar.SmallChange * (args.Delta / -120);
					Chart_ScrollBar.Value = Math.Max(Chart_ScrollBar.Minimum, Math.Min(value, Chart_ScrollBar.Maximum));
				}
			}
		}


		/// <summary>
		/// Loaded can run more than once. The hook is moved only when the window source has
		/// changed, and the old hook is removed first so it is never added twice.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs args)
		{
			var hwndSource = PresentationSource.FromVisual(Chart_RssiChart) as HwndSource;
			if (m_HwndSource != hwndSource)
			{
				RemoveMouseWheelHook();
				m_HwndSource = hwndSource;
				m_HwndSource?.AddHook(Hook_MouseWheel);
			}
		}


		private void UserControl_Unloaded(object sender, RoutedEventArgs args)
		{
			// Removing the hook, releasing capture only if the chart holds it, and resetting the
			// drag state let a later Loaded start clean.
			RemoveMouseWheelHook();
			if (Mouse.Captured == Chart_RssiChart)
			{
				Mouse.Capture(null);
			}
			m_IsDraggingEnabled = false;
			m_IsDragged = false;
			m_DragPosition = default;
		}


		private void RemoveMouseWheelHook()
		{
			if (m_HwndSource != null)
			{
				if (m_HwndSource.IsDisposed == false)
				{
					m_HwndSource.RemoveHook(Hook_MouseWheel);
				}
				m_HwndSource = null;
			}
		}


		/// <summary>
		/// Acts only on one message, and only while the chart is directly under the mouse and the
		/// scrollbar is enabled. It returns 1 in that case and zero otherwise. Unlike the Shift
		/// path it divides in floating point, so a delta of 120 adds one SmallChange and -60
		/// subtracts half of one.
		/// </summary>
		private IntPtr Hook_MouseWheel(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			IntPtr res = IntPtr.Zero;
			if (msg == 0x20e && Chart_RssiChart == Mouse.DirectlyOver && Chart_ScrollBar.IsEnabled == true)
			{
				// The delta is the high 16 bits of wParam, cast to short to keep its sign; a high
				// word of 0xFF88 gives -120.
				var delta = (short)((wParam.ToInt64() >> 16) & 0xffff);
				var value = Chart_ScrollBar.Value + Chart_ScrollBar.SmallChange * (delta / 120.0D);
				Chart_ScrollBar.Value = Math.Max(Chart_ScrollBar.Minimum, Math.Min(value, Chart_ScrollBar.Maximum));
				res = new IntPtr(1);
			}
			return res;
		}

	}
}
