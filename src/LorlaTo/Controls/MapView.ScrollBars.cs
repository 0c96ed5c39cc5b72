/*
 * Hosts a vertical and a horizontal scroll bar over the map and keeps them in step with a
 * navigator's pan offset inside its OffsetBounds. Update copies the display navigator's bounds,
 * position and view size into both bars while m_IsUpdating blocks the feedback path; when the user
 * moves a bar, ScrollBar_ValueChanged raises ScrollRequested and then writes X or Y back to the
 * navigator given to the last Update. Each bar's ScrollBarBehavior.ReservedSpace reaches this
 * control through a binding, and ReservedSpace reports it only for a visible bar. Layout places
 * the bars, 12 units thick, along the right and bottom edges, and OnRender fills the corner square
 * when both are shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace LorlaTo.Controls
{
	using Visual = System.Windows.Media.Visual; // the namespace LorlaTo.Visual (the Windows Forms screens) would hide it here
	internal sealed class MapViewScrollBars : FrameworkElement
	{
		/// <summary>
		/// An offset range this small or smaller counts as no range, and the bar for that axis is
		/// collapsed.
		/// </summary>
		private const double RANGE_EPSILON = 1E-6;
		private const double LINE_CHANGE = 16;

		/// <summary>
		/// These private properties exist only as binding targets, so that a change to either bar's
		/// ScrollBarBehavior.ReservedSpace reaches OnReservedSpaceChanged.
		/// </summary>
		private static readonly DependencyProperty s_VerticalReservedSpaceProperty =
			DependencyProperty.Register("VerticalReservedSpace", typeof(double), typeof(MapViewScrollBars),
				new PropertyMetadata(0.0, OnReservedSpaceChanged));

		private static readonly DependencyProperty s_HorizontalReservedSpaceProperty =
			DependencyProperty.Register("HorizontalReservedSpace", typeof(double), typeof(MapViewScrollBars),
				new PropertyMetadata(0.0, OnReservedSpaceChanged));

		private readonly ScrollBar m_Vertical;
		private readonly ScrollBar m_Horizontal;
		private readonly VisualCollection m_Children;

		private MapViewNavigator m_Navigator;
		/// <summary>
		/// True while Update writes into the bars, so the ValueChanged events caused by those
		/// writes are not sent back to the navigator as user scrolling.
		/// </summary>
		private bool m_IsUpdating;

		public event EventHandler ReservedSpaceChanged;
		public event EventHandler ScrollRequested;

		/// <summary>
		/// Only the right and bottom sides are used, and a collapsed bar adds 0 whatever value its
		/// binding holds.
		/// </summary>
		public Thickness ReservedSpace => new Thickness(0, 0,
			m_Vertical.Visibility == Visibility.Visible ? (double)GetValue(s_VerticalReservedSpaceProperty) : 0,
			m_Horizontal.Visibility == Visibility.Visible ? (double)GetValue(s_HorizontalReservedSpaceProperty) : 0);

		protected override int VisualChildrenCount => m_Children.Count;
		protected override System.Collections.IEnumerator LogicalChildren => m_Children.GetEnumerator();

		public MapViewScrollBars()
		{
			m_Vertical = CreateScrollBar(Orientation.Vertical);
			m_Horizontal = CreateScrollBar(Orientation.Horizontal);
			m_Children = new VisualCollection(this);
			m_Children.Add(m_Vertical);
			m_Children.Add(m_Horizontal);

			m_Navigator = null;
			m_IsUpdating = false;

			// Adding the bars to the logical tree as well as the visual collection lets resource
			// lookups, including the style reference set in CreateScrollBar, continue up through
			// this element.
			AddLogicalChild(m_Vertical);
			AddLogicalChild(m_Horizontal);

			ClipToBounds = true;

			var bindingVertical = new Binding();
			bindingVertical.Source = m_Vertical;
			bindingVertical.Path = new PropertyPath(ScrollBarBehavior.ReservedSpaceProperty);
			BindingOperations.SetBinding(this, s_VerticalReservedSpaceProperty, bindingVertical);

			var bindingHorizontal = new Binding();
			bindingHorizontal.Source = m_Horizontal;
			bindingHorizontal.Path = new PropertyPath(ScrollBarBehavior.ReservedSpaceProperty);
			BindingOperations.SetBinding(this, s_HorizontalReservedSpaceProperty, bindingHorizontal);

			m_Vertical.ValueChanged += ScrollBar_ValueChanged;
			m_Horizontal.ValueChanged += ScrollBar_ValueChanged;
		}

		/// <summary>
		/// A bar's value is measured from the right or bottom edge of OffsetBounds: value = Right -
		/// X. For example, with horizontal bounds from -400 to 0 and X = -100, Maximum is 400 and
		/// Value is 100; the viewport is the target width.
		/// </summary>
		public void Update(MapViewNavigator navigator, MapViewNavigator displayNavigator, bool hasMap)
		{
			// Captured before the bars change, because the visibility switch inside Update is what
			// can change ReservedSpace.
			var oldReservedSpace = ReservedSpace;
			m_Navigator = navigator;

			var origin = displayNavigator.OffsetBounds;
			var target = displayNavigator.TargetRectangle;

			m_IsUpdating = true;
			try
			{
				Update(m_Horizontal, hasMap && (RANGE_EPSILON < origin.Width),
					origin.Width, origin.Right - displayNavigator.X, target.Width);
				Update(m_Vertical, hasMap && (RANGE_EPSILON < origin.Height),
					origin.Height, origin.Bottom - displayNavigator.Y, target.Height);
			}
			finally
			{
				m_IsUpdating = false;
			}

			if (ReservedSpace != oldReservedSpace)
			{
				ReservedSpaceChanged?.Invoke(this, EventArgs.Empty);
			}

			// A visibility change moves the other bar and can add or remove the corner square, so
			// both arrange and render are refreshed.
			InvalidateArrange();
			InvalidateVisual();
		}

		protected override Visual GetVisualChild(int index)
		{
			return m_Children[index];
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			// The length of each bar is reduced by 12 when the other bar is visible, so the two
			// never overlap in the corner. Returning a zero size means this overlay asks for no
			// room of its own.
			var size = 12;
			m_Vertical.Measure(new Size(size,
				Math.Max(0, availableSize.Height - (m_Horizontal.Visibility == Visibility.Visible ? size : 0))));
			m_Horizontal.Measure(new Size(
				Math.Max(0, availableSize.Width - (m_Vertical.Visibility == Visibility.Visible ? size : 0)), size));
			return new Size(0, 0);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			var size = 12;
			// For a 300 x 200 area with both bars visible, the vertical bar gets (288, 0, 12, 188)
			// and the horizontal bar gets (0, 188, 288, 12). This leaves the 12 x 12 corner for
			// OnRender.
			m_Vertical.Arrange(new Rect(
				Math.Max(0, finalSize.Width - size), 0, Math.Min(size, finalSize.Width),
				Math.Max(0, finalSize.Height - (m_Horizontal.Visibility == Visibility.Visible ? size : 0))));
			m_Horizontal.Arrange(new Rect(0, Math.Max(0, finalSize.Height - size),
				Math.Max(0, finalSize.Width - (m_Vertical.Visibility == Visibility.Visible ? size : 0)),
				Math.Min(size, finalSize.Height)));
			return finalSize;
		}

		protected override void OnRender(DrawingContext context)
		{
			base.OnRender(context);

			if ((m_Vertical.Visibility == Visibility.Visible) && (m_Horizontal.Visibility == Visibility.Visible))
			{
				var size = 12;
				// For progress values in 0..1, this combination is 1 when either bar's value is 1
				// and 0 only when both values are 0. For example, 0.5 and 0.5 give 0.75.
				var progress = 1 - (1 - ScrollBarBehavior.GetProgress(m_Vertical)) * (1 - ScrollBarBehavior.GetProgress(m_Horizontal));

				if (0 < progress)
				{
					context.PushOpacity(progress);
					context.DrawRectangle(Brushes.White, null, new Rect(
						Math.Max(0, ActualWidth - size), Math.Max(0, ActualHeight - size),
						Math.Min(size, ActualWidth), Math.Min(size, ActualHeight)));
					context.Pop();
				}
			}
		}

		private static ScrollBar CreateScrollBar(Orientation orientation)
		{
			var scrollBar = new ScrollBar
			{
				Orientation = orientation,
				Cursor = Cursors.Arrow,
				SmallChange = LINE_CHANGE,
				Visibility = Visibility.Collapsed
			};
			// A resource reference, so the bar picks up the style when it is found and again if
			// the resource changes.
			scrollBar.SetResourceReference(StyleProperty, "AppScrollBarStyleKey");
			return scrollBar;
		}

		/// <summary>
		/// Minimum stays at the ScrollBar default of 0, and the value is clamped into 0..range
		/// here. LargeChange is 90% of the viewport, so a page step of a 500-wide view moves 450
		/// and keeps 50 of the old view visible.
		/// </summary>
		private static void Update(ScrollBar scrollBar, bool visible, double range, double value, double viewport)
		{
			scrollBar.Maximum = range;
			scrollBar.ViewportSize = viewport;
			scrollBar.LargeChange = viewport * 0.9;
			scrollBar.Value = Math.Max(0, Math.Min(value, range));
			scrollBar.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Runs when either bound value changes, even if that bar is collapsed and ReservedSpace
		/// itself does not change.
		/// </summary>
		private static void OnReservedSpaceChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
		{
			if (element is MapViewScrollBars control)
			{
				control.InvalidateVisual();
				control.ReservedSpaceChanged?.Invoke(control, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This inverts the mapping used in Update: X = Right - value. With Right 0, dragging the
		/// bar to 100 sets X to -100.
		/// </summary>
		private void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> args)
		{
			if (!m_IsUpdating && m_Navigator != null)
			{
				ScrollRequested?.Invoke(this, EventArgs.Empty);

				var origin = m_Navigator.OffsetBounds;
				if (sender == m_Horizontal)
				{
					m_Navigator.X = (origin.Right - args.NewValue);
				}
				else if (sender == m_Vertical)
				{
					m_Navigator.Y = (origin.Bottom - args.NewValue);
				}
			}
		}
	}
}
