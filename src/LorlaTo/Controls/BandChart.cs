/*
 * Draws a channel-based chart on top of ChartBase. It first reserves room around the viewport for
 * labels. It then draws the horizontal level grid and one vertical line for each channel inside
 * the source range, with the channel value above the line and its converted channel number below.
 * GetVisibleMarkers thins out labels that would crowd each other, and the labels it keeps
 * alternate between two heights. Elements are drawn as trapeze geometries: the selected one first
 * as a faded fill and then again after the others with a coloured caption box. Subclasses supply
 * the channel positions and the trapeze rounding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;

namespace LorlaTo.Controls
{
	/// <summary>
	///     Displays chart in band-based system.
	/// </summary>
	public abstract class BandChart : ChartBase
	{
		/// <summary>
		/// Text drawn at the left edge, just above the viewport's top line; it defaults to an empty
		/// string.
		/// </summary>
		public static readonly DependencyProperty TopLabelsDescriptionProperty;
		/// <summary>
		/// Text drawn at the left edge, just below the viewport's bottom line; it defaults to an
		/// empty string.
		/// </summary>
		public static readonly DependencyProperty BottomLabelsDescriptionProperty;

		/// <summary>
		/// Both properties are registered with BandChart as owner type, so they are declared once
		/// for all band charts; AffectsRender makes any change trigger a full redraw.
		/// </summary>
		static BandChart()
		{
			// A new metadata object is created for each registration because WPF does not accept
			// one metadata instance for two properties.
			FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender);
			TopLabelsDescriptionProperty = DependencyProperty.Register("TopLabelsDescription", typeof(string), typeof(BandChart), metadata);

			metadata = new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender);
			BottomLabelsDescriptionProperty = DependencyProperty.Register("BottomLabelsDescription", typeof(string), typeof(BandChart), metadata);
		}

		/// <summary>
		/// Channel positions in source X units. The same values are printed as labels and passed to
		/// Channel.TryConvertFrequencyToNumber as frequencies.
		/// </summary>
		protected abstract double[] Channels { get; }

		/// <summary>
		///     Description of the label at the top of the channels.
		/// </summary>
		public string TopLabelsDescription
		{
			get { return (string) GetValue(TopLabelsDescriptionProperty); }
			set { SetValue(TopLabelsDescriptionProperty, value); }
		}

		/// <summary>
		///     Description of the label at the bottom of the channels.
		/// </summary>
		public string BottomLabelsDescription
		{
			get { return (string) GetValue(BottomLabelsDescriptionProperty); }
			set { SetValue(BottomLabelsDescriptionProperty, value); }
		}

		/// <summary>
		///     Gets <see cref="FormattedText" /> with specified parameters.
		/// </summary>
		/// <param name="text">Text to format.</param>
		/// <param name="color">Color of text.</param>
		/// <returns><see cref="FormattedText" /> with specified parameters.</returns>
		/// <exception cref="ParameterException">Thrown if <paramref name="text" /> is <c>null</c>.</exception>
		protected FormattedText GetSpecialFormattedText(string text, Color color)
		{
			if (text == null)
				throw new ParameterException(nameof(text), text);

			// Unlike GetFormattedText, this ignores FontSize and Foreground: the size is fixed at
			// 14 and the colour comes from the caller, which suits the white caption on the
			// coloured box.
			Typeface typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
			SolidColorBrush brush = new SolidColorBrush(color);
			var dpi = VisualTreeHelper.GetDpi(this);

			return new FormattedText(text, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection, typeface, 14D,
									 brush, null, TextOptions.GetTextFormattingMode(this), dpi.PixelsPerDip);
		}

		protected override Rect GetViewportPreferredRect()
		{
			var dpi = VisualTreeHelper.GetDpi(this);
			// HorizontalLineHeader defaults to null and GetFormattedText throws on null, so the
			// header must be set before this chart lays out.
			var headerTest = GetFormattedText(HorizontalLineHeader);
			// "-00 " plus the unit is a sample level label, used to measure the width of the
			// right-hand text column.
			var horizonalLinesTest = GetFormattedText("-00 " + HorizontalLineUnitName);

			// The right column is as wide as the wider of the header and the sample label, capped
			// at HORIZONTAL_LINE_HEADER_MAX_WIDTH to match the header's trimming.
			Size textSize = new Size(Math.Min(HORIZONTAL_LINE_HEADER_MAX_WIDTH, Math.Max(headerTest.Width, horizonalLinesTest.Width)),
									 Math.Max(headerTest.Height, horizonalLinesTest.Height));
			// Above the viewport there is room for two label rows plus 5 scaled px, and below it
			// one row plus 5. For example, with ActualHeight 300, no padding, text height 20 and
			// scale 1, Top is 45 and Height is 300-60-10 = 230, which leaves 25 px under the
			// viewport.
			Rect viewport = new Rect(Padding.Left, Padding.Top + 2 * textSize.Height + 5 * dpi.DpiScaleY, Math.Max(0, ActualWidth - Padding.Left - 5 * dpi.DpiScaleX - textSize.Width - Padding.Right),
									 Math.Max(0, ActualHeight - Padding.Top - 3 * textSize.Height - 10 * dpi.DpiScaleY - Padding.Bottom));

			return viewport;
		}

		protected override void OnRenderGrid(DrawingContext context, Rect source, Rect destination, Transform transform, DpiScale dpi)
		{
			RenderHorizontalLineHeader(context, source, transform, dpi);
			RenderHorizontalLines(context, source, transform, dpi);
			RenderVerticalLines(context, source, transform, dpi);
			// The solid bottom line is drawn last so it covers the dashed level line at the same
			// height.
			RenderBottomHorizontalLine(context, source, transform);
		}

		private void RenderVerticalLines(DrawingContext context, Rect source, Transform transform, DpiScale dpi)
		{
			// These are the indices whose labels are drawn. Lines are still drawn for every
			// channel in range.
			IList<int> visibleIndices = GetVisibleMarkers(Channels, transform);

			GeometryGroup geometry = new GeometryGroup();
			GuidelineSet guidelines = new GuidelineSet();

			int counter = 0;
			// Set on every channel; if conversion fails the number is 0 and 0 is drawn.
			int channelNumber = default;
			BandType bandType = default;

			for (int i = 0; i < Channels.Length; i++)
			{
				double channel = Channels[i];

				// List.Contains is linear, so this loop costs channels times visible markers.
				bool visible = visibleIndices.Contains(i);

				// Channels outside the horizontal source range get neither a line nor labels.
				if (source.Left <= channel && channel <= source.Right)
				{
					var formattedChannel = GetFormattedText(channel.ToString("#0"));
					Channel.TryConvertFrequencyToNumber(channel, out channelNumber, out bandType);
					var formattedChannelNumber = GetFormattedText(channelNumber.ToString("#0"));

					Point topPoint = transform.Transform(new Point(channel, source.Top));
					Point bottomPoint = transform.Transform(new Point(channel, source.Bottom));

					// counter only advances for visible channels, so successive visible labels
					// alternate: even ones are raised by one extra text height and odd ones sit
					// just above the margin. This staggering matches the two rows reserved in
					// GetViewportPreferredRect.
					double offsetForTopTick = visible ? TEXT_MARGIN * dpi.DpiScaleY + ((counter++ % 2 == 0) ? formattedChannel.Height : 0) : 0;
					// Visible channels extend their line down by one margin, where the channel
					// number is drawn. Hidden channels stop at the viewport edges.
					double height = visible ? TEXT_MARGIN * dpi.DpiScaleY : 0;

					LineGeometry lineGeometry = new LineGeometry();
					lineGeometry.StartPoint = new Point(topPoint.X, topPoint.Y - offsetForTopTick);
					lineGeometry.EndPoint = new Point(bottomPoint.X, bottomPoint.Y + height);
					geometry.Children.Add(lineGeometry);

					// The guideline half a pixel from the line snaps the 1-px grid line to device
					// pixels so it renders sharp.
					guidelines.GuidelinesX.Add(topPoint.X + 0.5);

					if (visible)
					{
						// The value label is centred on the line and placed above the lifted start
						// of the line.
						Point targetPoint = new Point(topPoint.X - (formattedChannel.Width / 2), topPoint.Y - formattedChannel.Height - offsetForTopTick);
						context.DrawText(formattedChannel, targetPoint);
						targetPoint = new Point(bottomPoint.X - (formattedChannelNumber.Width / 2), bottomPoint.Y + height);
						context.DrawText(formattedChannelNumber, targetPoint);
					}
				}
			}

			// Every line shares one pen and one guideline set, so they are drawn as a single
			// geometry between Push and Pop.
			context.PushGuidelineSet(guidelines);
			var pen = new Pen(GridBrush, 1);
			context.DrawGeometry(Brushes.Transparent, pen, geometry);
			context.Pop();


			// Top/bottom labels
			FormattedText topFormattedText = GetFormattedText(TopLabelsDescription);
			// A null description would throw here, because GetFormattedText rejects null.
			FormattedText bottomFormattedText = GetFormattedText(BottomLabelsDescription);

			Point p = transform.Transform(new Point(source.Left, source.Top));
			Point bottomPoint1 = transform.Transform(new Point(source.Left, source.Bottom));
			Point t = new Point(p.X, p.Y - (5 * dpi.DpiScaleY) - topFormattedText.Height);
			context.DrawText(topFormattedText, t);
			t = new Point(bottomPoint1.X, bottomPoint1.Y + (5 * dpi.DpiScaleY));
			context.DrawText(bottomFormattedText, t);
		}

		protected override void OnRenderElements(DrawingContext context, Rect source, Rect destination, Transform transform)
		{
			if (Elements == null)
				return;

			// Elements must be enumerable as ChartTrapezeElement. Otherwise the as-cast yields
			// null and the List constructor throws.
			List<ChartTrapezeElement> chartTrapezeElements = new List<ChartTrapezeElement>(Elements as IEnumerable<ChartTrapezeElement>);
			ChartTrapezeElement selectedElement = SelectedElement as ChartTrapezeElement;

			if (chartTrapezeElements.Count == 0)
				return;

			RectangleGeometry rectangleGeometry = new RectangleGeometry(destination);
			// The clip keeps trapezes inside the viewport rectangle. The Pop at the end of the
			// method undoes it.
			context.PushClip(rectangleGeometry);

			// A null or foreign SelectedElement fails Contains, which skips both the fill and the
			// caption.
			if (chartTrapezeElements.Contains(selectedElement) && selectedElement.IsVisible) // Draw selected trapeze element behind all others
			{
				Geometry geometry = selectedElement.GetGeometry(TrapezeRounding);
				geometry.Transform = transform;
				Color color = selectedElement.Color;
				// Alpha 25 makes the fill faint. The gradient keeps that colour down to mid-height
				// and then fades to transparent at the bottom.
				color.A = 25;
				LinearGradientBrush brush = new LinearGradientBrush { MappingMode = BrushMappingMode.RelativeToBoundingBox, StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1) };
				brush.GradientStops.Add(new GradientStop(color, 0));
				brush.GradientStops.Add(new GradientStop(color, 0.5));
				brush.GradientStops.Add(new GradientStop(Colors.Transparent, 1));
				context.DrawGeometry(brush, null, geometry);
			}

			foreach (var element in chartTrapezeElements)
			{
				if (!element.IsVisible)
					continue;

				Geometry geometry = element.GetGeometry(TrapezeRounding);
				geometry.Transform = transform;
				Pen pen = new Pen { Brush = new SolidColorBrush(element.Color), StartLineCap = PenLineCap.Flat, EndLineCap = PenLineCap.Flat, LineJoin = PenLineJoin.Bevel, Thickness = 2d };

				if (element.IsDashed)
				{
					pen.DashStyle = new DashStyle(element.DashesPattern, 0);
					pen.DashCap = PenLineCap.Flat;
				}

				// The transparent fill makes the inside of a trapeze still count for hit testing
				// of the drawing, while only the outline is visible.
				context.DrawGeometry(Brushes.Transparent, pen, geometry);
			}

			if (chartTrapezeElements.Contains(selectedElement) && selectedElement.IsVisible)
				if (selectedElement.Text != string.Empty)
				{
					FormattedText text = GetSpecialFormattedText(selectedElement.Text, Colors.White);
					SolidColorBrush brush = new SolidColorBrush(selectedElement.Color);

					Geometry geometry = selectedElement.GetGeometry(TrapezeRounding);
					geometry.Transform = transform;
					// The caption is centred horizontally over the transformed geometry bounds and
					// sits 2 px above them.
					Rect formattedTextRect = new Rect(geometry.Bounds.X + (geometry.Bounds.Width / 2) - (text.Width / 2), geometry.Bounds.Y - text.Height - 2, text.Width, text.Height);
					// The rounded backing box is 5 px wider on each side than the text.
					context.DrawRoundedRectangle(brush, null, new Rect(formattedTextRect.X - 5, formattedTextRect.Y, formattedTextRect.Width + 10, formattedTextRect.Height), 2, 2);
					context.DrawText(text, formattedTextRect.Location);
				}

			context.Pop();
		}

		/// <summary>
		/// Works greedily from left to right: each index is kept only if its screen X is at least
		/// one "0000" width past the last kept index. For example, at X 0, 20 and 50 with a width
		/// of 30, index 1 is dropped (20 &lt; 30) and index 2 is kept (50 - 0 ≥ 30). Index 0 is
		/// always kept when there are channels.
		/// </summary>
		private IList<int> GetVisibleMarkers(double[] channels, Transform transform)
		{
			var visibleIndices = Enumerable.Range(0, channels.Length).ToList();

			var formattedChannel = GetFormattedText("0000");
			double requiredSpace = formattedChannel.Width;

			for (int i = 1; i < visibleIndices.Count; i++)
			{
				double x = transform.Transform(new Point(channels[visibleIndices[i]], 0)).X;
				double prevX = transform.Transform(new Point(channels[visibleIndices[i - 1]], 0)).X;

				double distance = x - prevX;
				if (distance < requiredSpace)
				{
					// Decrementing i makes the next channel get compared with the last kept index,
					// not with the removed one.
					visibleIndices.RemoveAt(i--);
				}
			}

			return visibleIndices;
		}

		/// <summary>
		/// Corner rounding size passed to every ChartTrapezeElement.GetGeometry call.
		/// </summary>
		protected abstract Size TrapezeRounding { get; }
	}
}
