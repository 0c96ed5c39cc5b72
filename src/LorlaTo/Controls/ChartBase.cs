/*
 * Abstract WPF control that maps a source-space Viewport onto a screen rectangle and draws a chart
 * there. OnRender asks the subclass for the destination rectangle and builds a scale-and-offset
 * transform from Viewport to it. It then draws the background, lets the subclass draw the grid and
 * then the elements, and stores the destination for SelectInPoint, which inverts the same mapping
 * for hit testing. It also listens to changes in the Elements collection and to each element's
 * Changed event, counting references per element. Redraw requests are merged into one dispatcher
 * call at Render priority.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using BaseFramework.Exceptions;

namespace LorlaTo.Controls
{
	/// <summary>
	///     Control that draws the chart using specified chart elements.
	/// </summary>
	public abstract class ChartBase : Control
	{
		/// <summary>
		/// These are device-independent offsets. Callers multiply them by the DPI scale before use.
		/// </summary>
		protected const double TEXT_MARGIN = 5;
		protected const double VERTICAL_TICK_HEIGHT = 5;
		/// <summary>
		/// Caps both the header's trimming width and the text column that BandChart reserves.
		/// </summary>
		protected const double HORIZONTAL_LINE_HEADER_MAX_WIDTH = 80;

		/// <summary>
		/// Only the key can set Viewport. Until it is set, the default source area is (0,0) with
		/// size 200x100.
		/// </summary>
		protected static readonly DependencyPropertyKey s_ViewportPropertyKey;

		public static readonly DependencyProperty ViewportProperty;
		public static readonly DependencyProperty GridBrushProperty;
		public static readonly DependencyProperty ElementsProperty;
		public static readonly DependencyProperty SelectedElementProperty;
		public static readonly DependencyProperty HorizontalLineHeaderProperty;
		public static readonly DependencyProperty HorizontalLineUnitNameProperty;

		private Rect m_DestinationRect;
		/// <summary>
		/// Holds 1 while a redraw is queued on the dispatcher and 0 otherwise.
		/// </summary>
		private int m_IsVisualInvalidationPending;   // guarded by Interlocked
		/// <summary>
		/// Maps each element to how many times it appears in Elements. The Changed handler is
		/// attached once per distinct element and removed only when the count drops to zero.
		/// </summary>
		private readonly Dictionary<ChartElement, int> m_ElementSubscriptions;

		static ChartBase()
		{
			var viewportMetadata = new FrameworkPropertyMetadata(new Rect(0, 0, 200, 100), FrameworkPropertyMetadataOptions.AffectsRender);
			s_ViewportPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Viewport), typeof(Rect), typeof(ChartBase), viewportMetadata);
			ViewportProperty = s_ViewportPropertyKey.DependencyProperty;

			var gridBrushMetadata = new FrameworkPropertyMetadata(Brushes.LightGray, FrameworkPropertyMetadataOptions.AffectsRender);
			GridBrushProperty = DependencyProperty.Register(nameof(GridBrush), typeof(Brush), typeof(ChartBase), gridBrushMetadata);

			// ElementsPropertyChanged moves the collection handlers and rebuilds the element
			// subscriptions whenever Elements is replaced.
			var elementsMetadata = new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, ElementsPropertyChanged);
			ElementsProperty = DependencyProperty.Register(nameof(Elements), typeof(IEnumerable<ChartElement>), typeof(ChartBase), elementsMetadata);

			var selectedElementMetadata = new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender);
			SelectedElementProperty = DependencyProperty.Register(nameof(SelectedElement), typeof(ChartElement), typeof(ChartBase), selectedElementMetadata);

			var horizontalLineHeaderMetadata = new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender);
			HorizontalLineHeaderProperty = DependencyProperty.Register(nameof(HorizontalLineHeader), typeof(string), typeof(ChartBase), horizontalLineHeaderMetadata);
			var horizontalLineUnitNameMetadata = new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender);
			HorizontalLineUnitNameProperty = DependencyProperty.Register(nameof(HorizontalLineUnitName), typeof(string), typeof(ChartBase), horizontalLineUnitNameMetadata);
		}

		protected ChartBase()
		{
			// Rect.Empty contains no point, so SelectInPoint does nothing until the first render.
			m_DestinationRect = Rect.Empty;
			m_IsVisualInvalidationPending = 0;
			m_ElementSubscriptions = new Dictionary<ChartElement, int>();
		}

		/// <summary>
		///     Visible area of the chart in source dimensions.
		/// </summary>
		public Rect Viewport
		{
			get { return (Rect) GetValue(ViewportProperty); }
		}

		/// <summary>
		///     Brush of the grid lines.
		/// </summary>
		public Brush GridBrush
		{
			get { return (Brush) GetValue(GridBrushProperty); }
			set { SetValue(GridBrushProperty, value); }
		}

		/// <summary>
		///     Elements to draw on the chart.
		/// </summary>
		public IEnumerable<ChartElement> Elements
		{
			get { return (IEnumerable<ChartElement>) GetValue(ElementsProperty); }
			set { SetValue(ElementsProperty, value); }
		}

		/// <summary>
		///     Currently selected element.
		/// </summary>
		public ChartElement SelectedElement
		{
			get { return (ChartElement) GetValue(SelectedElementProperty); }
			set { SetValue(SelectedElementProperty, value); }
		}

		/// <summary>
		///     Header of the horizontal lines.
		/// </summary>
		public string HorizontalLineHeader
		{
			get { return (string) GetValue(HorizontalLineHeaderProperty); }
			set { SetValue(HorizontalLineHeaderProperty, value); }
		}

		/// <summary>
		///     Unit name shown beside the horizontal lines.
		/// </summary>
		public string HorizontalLineUnitName
		{
			get { return (string) GetValue(HorizontalLineUnitNameProperty); }
			set { SetValue(HorizontalLineUnitNameProperty, value); }
		}

		/// <summary>
		///     Destination rectangle of the viewport from the last render.
		/// </summary>
		public Rect ViewportDestinationRect
		{
			// Set only at the end of OnRender, so it reflects the last completed render.
			get { return m_DestinationRect; }
		}

		/// <summary>
		///     Selects the element on the chart in specific point.
		/// </summary>
		/// <param name="target">Target to check for select.</param>
		public void SelectInPoint(Point target)
		{
			IEnumerable<ChartElement> elements = Elements;
			ChartElement selectedElement = SelectedElement;

			if (m_DestinationRect.Contains(target) && elements != null)
			{
				List<ChartElement> chartElements = new List<ChartElement>(elements);
				List<ChartElement> elementsUnderPoint = new List<ChartElement>();

				// This is the inverse of the OnRender transform. For example, with Viewport
				// (0,0,200,100) and destination (10,20,400,200), the scale is 0.5, the offsets are
				// -5 and -10, and screen point (210,120) maps to source point (100,50).
				Size scaleFactor = new Size(Viewport.Width / m_DestinationRect.Width, Viewport.Height / m_DestinationRect.Height);
				MatrixTransform inverseTransform = new MatrixTransform(scaleFactor.Width, 0, 0, scaleFactor.Height, Viewport.X - (m_DestinationRect.X * scaleFactor.Width), Viewport.Y - (m_DestinationRect.Y * scaleFactor.Height));

				Point transformedTarget = inverseTransform.Transform(target);

				foreach (var chartElement in chartElements)
				{
					if (!chartElement.IsVisible)
						continue;

					double hitRate = chartElement.GetHitRate(transformedTarget);

					// GetHitRate gives NaN outside the element's point range. A negative value
					// means target.Y is below the interpolated line value in source Y, so the
					// point does not hit.
					if (double.IsNaN(hitRate) || hitRate < 0)
						continue;

					elementsUnderPoint.Add(chartElement);
				}

				if (elementsUnderPoint.Count != 0)
				{
					// Repeated clicks cycle through overlapping elements. If the current selection
					// is among the hits, the next hit is chosen, wrapping around; otherwise the
					// first hit is chosen. With hits [A,B,C], selection B gives C and selection C
					// gives A.
					int index = 0;
					for (int i = 0; i < elementsUnderPoint.Count; i++)
					{
						if (elementsUnderPoint[i] == selectedElement)
						{
							index = (i + 1) % elementsUnderPoint.Count;
							break;
						}
					}

					// SetCurrentValue changes the value without replacing any binding on
					// SelectedElement.
					SetCurrentValue(SelectedElementProperty, elementsUnderPoint[index]);
				}
			}
		}

		/// <summary>
		/// By default the whole area inside Padding is used. BandChart overrides this to leave room
		/// for labels.
		/// </summary>
		protected virtual Rect GetViewportPreferredRect()
		{
			return new Rect(Padding.Left, Padding.Top, Math.Max(0, ActualWidth - Padding.Left - Padding.Right), Math.Max(0, ActualHeight - Padding.Top - Padding.Bottom));
		}

		/// <summary>
		///     Gets <see cref="FormattedText" /> with specified parameters.
		/// </summary>
		/// <param name="text">Text to format.</param>
		/// <param name="typeface">Typeface of text. If <c>null</c> typeface of <see cref="Control" /> will be used.</param>
		/// <returns><see cref="FormattedText" /> with specified parameters.</returns>
		/// <exception cref="ParameterException">Thrown if <paramref name="text" /> is <c>null</c>.</exception>
		protected FormattedText GetFormattedText(string text, Typeface typeface = null)
		{
			if (text == null)
				throw new ParameterException(nameof(text), text);

			if (typeface == null)
				typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

			var dpi = VisualTreeHelper.GetDpi(this);

			// Uses the control's FontSize and Foreground. PixelsPerDip keeps the measured size
			// correct on high-DPI displays.
			return new FormattedText(text, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection, typeface, FontSize, Foreground, null, TextOptions.GetTextFormattingMode(this), dpi.PixelsPerDip);
		}

		protected override void OnRender(DrawingContext context)
		{
			base.OnRender(context);

			Rect destination = GetViewportPreferredRect();

			Transform transform;
			{
				// The mapping is x' = destination.X + (x - Viewport.X) * scale. For example, with
				// Viewport (0,0,200,100) and destination (10,20,400,200), the scale is 2 and
				// source (100,50) lands at (210,120).
				Size scaleFactor = new Size(destination.Width / Viewport.Width, destination.Height / Viewport.Height);
				transform = new MatrixTransform(scaleFactor.Width, 0, 0, scaleFactor.Height, destination.X - (Viewport.X * scaleFactor.Width), destination.Y - (Viewport.Y * scaleFactor.Height));
			}

			var dpi = VisualTreeHelper.GetDpi(this);

			// The order matters: elements are drawn after the grid, so they appear over it.
			OnRenderBackground(context);
			OnRenderGrid(context, Viewport, destination, transform, dpi);
			OnRenderElements(context, Viewport, destination, transform);

			m_DestinationRect = destination;
		}

		/// <summary>
		///     Called when chart's background should be rendered.
		/// </summary>
		/// <param name="context">Drawing context.</param>
		private void OnRenderBackground(DrawingContext context)
		{
			// The background fills the whole control, padding included, not just the viewport.
			Rect background = new Rect(0, 0, ActualWidth, ActualHeight);
			context.DrawRectangle(Background, null, background);
		}

		/// <summary>
		///     Called when grid header should be rendered.
		/// </summary>
		/// <param name="context">Drawing context.</param>
		/// <param name="source">Source dimensions.</param>
		/// <param name="transform">Transformation.</param>
		protected void RenderHorizontalLineHeader(DrawingContext context, Rect source, Transform transform, DpiScale dpi)
		{
			Point topRight = transform.Transform(new Point(source.Right, source.Top));

			Point targetPoint;
			// HorizontalLineHeader defaults to null, which GetFormattedText rejects, so it must be
			// set before rendering.
			FormattedText formattedHeader = GetFormattedText(HorizontalLineHeader);
			formattedHeader.Trimming = TextTrimming.CharacterEllipsis;
			formattedHeader.MaxTextWidth = HORIZONTAL_LINE_HEADER_MAX_WIDTH;
			// The header sits one margin right of the viewport and two text heights plus a margin
			// above its top edge.
			targetPoint = new Point(topRight.X + TEXT_MARGIN * dpi.DpiScaleX, topRight.Y - TEXT_MARGIN * dpi.DpiScaleY - 2 * formattedHeader.Height);
			context.DrawText(formattedHeader, targetPoint);
		}

		/// <summary>
		///     Called when grid horizontal lines should be rendered.
		/// </summary>
		/// <param name="context">Drawing context.</param>
		/// <param name="source">Source dimensions.</param>
		/// <param name="transform">Transformation.</param>
		protected void RenderHorizontalLines(DrawingContext context, Rect source, Transform transform, DpiScale dpi)
		{
			GeometryGroup geometry = new GeometryGroup();
			GuidelineSet guidelines = new GuidelineSet();

			// Candidate levels are 0, 10, … 90. Only those inside the source's vertical range are
			// drawn, each labelled with its negated value, so level 30 reads "-30" plus the unit
			// name.
			for (int level = 0; level < 100; level += 10)
				if (source.Top <= level && level <= source.Bottom)
				{
					var formattedLevel = GetFormattedText($"{-level} {HorizontalLineUnitName}");
					Point leftPoint = transform.Transform(new Point(source.Left, level));
					Point rightPoint = transform.Transform(new Point(source.Right, level));

					LineGeometry lineGeometry = new LineGeometry { StartPoint = leftPoint, EndPoint = rightPoint };
					geometry.Children.Add(lineGeometry);

					guidelines.GuidelinesY.Add(leftPoint.Y + 0.5);

					Point targetPoint = new Point(rightPoint.X + TEXT_MARGIN * dpi.DpiScaleX, rightPoint.Y - formattedLevel.Height / 2);
					context.DrawText(formattedLevel, targetPoint);
				}

			context.PushGuidelineSet(guidelines);
			Pen pen = new Pen(GridBrush, 1);
			pen.DashCap = PenLineCap.Flat;
			// The dash pattern is in multiples of the pen width: 3 px on, 2 px off for this 1-px
			// pen.
			pen.DashStyle = new DashStyle(new double[] { 3, 2 }, 0);
			context.DrawGeometry(Brushes.Transparent, pen, geometry);
			context.Pop();
		}

		/// <summary>
		///     Called when grid bottom horizontal line should be rendered.
		/// </summary>
		/// <param name="context">Drawing context.</param>
		/// <param name="source">Source dimensions.</param>
		/// <param name="transform">Transformation.</param>
		protected void RenderBottomHorizontalLine(DrawingContext context, Rect source, Transform transform)
		{
			GeometryGroup geometry = new GeometryGroup();
			GuidelineSet guidelines = new GuidelineSet();

			// This solid line marks source.Bottom, whether or not that value is one of the dashed
			// levels.
			Point leftPoint = transform.Transform(new Point(source.Left, source.Bottom));
			Point rightPoint = transform.Transform(new Point(source.Right, source.Bottom));

			LineGeometry lineGeometry = new LineGeometry { StartPoint = leftPoint, EndPoint = rightPoint };
			geometry.Children.Add(lineGeometry);

			guidelines.GuidelinesY.Add(leftPoint.Y + 0.5);

			context.PushGuidelineSet(guidelines);
			Pen pen = new Pen(GridBrush, 1);
			context.DrawGeometry(Brushes.Transparent, pen, geometry);
			context.Pop();
		}

		/// <summary>
		///     Called when grid should be rendered.
		/// </summary>
		/// <param name="context">Drawing context.</param>
		/// <param name="source">Source dimensions.</param>
		/// <param name="destination">Destination dimensions.</param>
		/// <param name="transform">Transformation.</param>
		protected abstract void OnRenderGrid(DrawingContext context, Rect source, Rect destination, Transform transform, DpiScale dpi);

		/// <summary>
		///     Called when elements should be rendered.
		/// </summary>
		/// <param name="context">Drawing context.</param>
		/// <param name="source">Source dimensions.</param>
		/// <param name="destination">Destination dimensions.</param>
		/// <param name="transform">Transformation.</param>
		protected abstract void OnRenderElements(DrawingContext context, Rect source, Rect destination, Transform transform);

		private void RequestVisualInvalidation()
		{
			// Once shutdown starts nothing is queued. CompareExchange lets only the caller that
			// moves the flag from 0 to 1 schedule a call, so a burst of changes produces one
			// redraw.
			if (!Dispatcher.HasShutdownStarted && !Dispatcher.HasShutdownFinished)
				// coalesce multiple invalidations from ChartElement.Changed until the UI thread can process them
				if (Interlocked.CompareExchange(ref m_IsVisualInvalidationPending, 1, 0) == 0)
					Dispatcher.InvokeAsync(InvalidatePendingVisual, DispatcherPriority.Render);
		}

		private void InvalidatePendingVisual()
		{
			// The flag is cleared before InvalidateVisual, so a change that arrives after this
			// point queues a fresh redraw instead of being lost.
			Interlocked.Exchange(ref m_IsVisualInvalidationPending, 0);
			InvalidateVisual();
		}

		private void SubscribeElement(ChartElement element)
		{
			if (element == null)
				return;

			// An element that is already present just gets a higher count, so its handler is never
			// attached twice.
			if (m_ElementSubscriptions.TryGetValue(element, out int refCount))
			{
				m_ElementSubscriptions[element] = refCount + 1;
			}
			else
			{
				m_ElementSubscriptions.Add(element, 1);
				element.Changed += Element_Changed;
			}
		}

		private void UnsubscribeElement(ChartElement element)
		{
			if (element == null)
				return;

			if (m_ElementSubscriptions.TryGetValue(element, out int refCount))
			{
				// Only the last occurrence detaches the handler. Removing an element that was
				// never counted has no effect.
				if (refCount == 1)
				{
					element.Changed -= Element_Changed;
					m_ElementSubscriptions.Remove(element);
				}
				else
				{
					m_ElementSubscriptions[element] = refCount - 1;
				}
			}
		}

		private void RebuildElementSubscriptions()
		{
			// All handlers are detached and the counts rebuilt from the current Elements. This is
			// needed after a Reset, when the removed items are not reported.
			foreach (ChartElement element in m_ElementSubscriptions.Keys)
			{
				element.Changed -= Element_Changed;
			}
			m_ElementSubscriptions.Clear();

			if (Elements != null)
			{
				foreach (ChartElement element in Elements)
				{
					SubscribeElement(element);
				}
			}
		}

		private static void ElementsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			if (obj is ChartBase chartBase)
			{
				// The handler moves from the old collection to the new one, so an old collection
				// no longer triggers redraws.
				if (args.OldValue is INotifyCollectionChanged oldCollection)
					oldCollection.CollectionChanged -= chartBase.Elements_CollectionChanged;

				if (args.NewValue is INotifyCollectionChanged newCollection)
					newCollection.CollectionChanged += chartBase.Elements_CollectionChanged;

				chartBase.RebuildElementSubscriptions();
			}
		}

		private void Elements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			// Move is not handled here because the set of items does not change, but every action
			// still ends in a redraw request.
			switch (args.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (ChartElement element in args.NewItems)
						SubscribeElement(element);
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (ChartElement element in args.OldItems)
						UnsubscribeElement(element);
					break;
				case NotifyCollectionChangedAction.Replace:
					foreach (ChartElement element in args.OldItems)
						UnsubscribeElement(element);
					foreach (ChartElement element in args.NewItems)
						SubscribeElement(element);
					break;
				case NotifyCollectionChangedAction.Reset:
					RebuildElementSubscriptions();
					break;
			}

			RequestVisualInvalidation();
		}

		/// <summary>
		/// Every property change on a subscribed element comes through here and is merged by
		/// RequestVisualInvalidation.
		/// </summary>
		private void Element_Changed(object sender, EventArgs args)
		{
			RequestVisualInvalidation();
		}
	}
}
