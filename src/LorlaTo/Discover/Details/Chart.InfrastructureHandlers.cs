/*
 * Turns each checked row's network history into on-screen polylines and paints the chart: a grid
 * with signal and time labels, the polylines, a horizontal scrollbar and a time tip. UpdateLayout
 * has to run first on every paint, because every other method reads the rectangles it computes
 * from font measurements and the current canvas and view ranges. TryPlot maps history entries from
 * time and signal into grid pixels, and PlotCheckedNetworks stores the results in m_Drawings. The
 * paint methods, and GetPolygonOverlayRate for mouse hit testing, read their polygons from that
 * dictionary. ShowTip and HideTip drive the tip timers and m_IsTipVisible, which decides whether
 * PaintTip runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using static System.Math;

using static LorlaTo.Discover.Network.HistoryEntry.FlagTypes;

namespace LorlaTo.Discover.Details
{
    public partial class Chart
    {
        /// <summary>
        ///     Returns the label of the associated number.
        /// </summary>
        private String GetSignalLabel(Int32 i)
        {
            // Indices 0 and 10 are the top and bottom border lines, which carry no label; the
            // empty string makes GetLabelMeasure return an empty size.
            switch (i)
            {
                case 0:
                case 10:
                    return String.Empty;
            }
            // Inner lines are labelled in steps of -10, so i = 3 gives "-30". This matches
            // TryPlot, which places a signal of -30 three tenths of the way down the grid.
            return (-10 * i).ToString();
        }

        /// <summary>
        ///     Measures the label size.
        /// </summary>
        private Size GetLabelMeasure(Graphics gs, String label)
        {
            if (String.IsNullOrEmpty(label))
            {
                return Size.Empty;
            }
            // SizeF.ToSize truncates fractional pixels, and the extra pixel of width offsets that
            // loss for the drawn text.
            Size size = gs.MeasureString(label, Font).ToSize();
            size.Width++;
            return size;
        }

        /// <summary>
        ///     Called when a layout update is required.
        /// </summary>
        private void UpdateLayout(Graphics gs)
        {
            // Every rectangle below comes from measured label sizes, so the layout follows the
            // control's font.
            Size signalSize = GetLabelMeasure(gs, SIGNAL_LABEL_PATTERN);
            Size timeShortSize = GetLabelMeasure(gs, m_ShortTimeLabelPattern);
            Size timeLongSize = GetLabelMeasure(gs, m_LongTimeLabelPattern);
            Size tipSize = GetLabelMeasure(gs, m_LongTimeLabelPattern);

            // Room is reserved left of the grid for the signal labels or for half of a time label
            // centred on the left edge, whichever is wider, and half a time label on the right.
            // Below the grid sit the time labels, the scrollbar row and its margin. Half a signal
            // label height is kept above the top line.
            m_GridRectangle = new Rectangle
            {
                X = m_ChartPadding + Max(signalSize.Width + m_LabelMargin, timeShortSize.Width / 2),
                Y = m_ChartPadding + signalSize.Height / 2,
                Width = Width - 2 * m_ChartPadding - Max(signalSize.Width + m_LabelMargin, timeShortSize.Width / 2) - timeShortSize.Width / 2,
                Height = Height - 2 * m_ChartPadding - Max(timeShortSize.Height + m_LabelMargin, signalSize.Height / 2) - Max(m_ScrollThickness, timeShortSize.Height) - m_ScrollMargin - signalSize.Height / 2
            };

            // The track leaves room at each end for the canvas begin and end labels drawn by
            // PaintScroll. It is bottom-aligned and vertically centred in a row as tall as the
            // larger of the scroll thickness and the label height.
            m_ScrollBoxRectangle = new Rectangle
            {
                X = m_GridRectangle.Left + timeLongSize.Width + m_ScrollMargin,
                Y = Size.Height - m_ChartPadding - (Max(m_ScrollThickness, timeLongSize.Height) - m_ScrollThickness) / 2 - m_ScrollThickness,
                Width = m_GridRectangle.Width - 2 * (timeLongSize.Width + m_ScrollMargin),
                Height = m_ScrollThickness,
            };

            // The thumb starts as a copy of the track, then gets narrowed and shifted.
            m_ScrollRectangle = m_ScrollBoxRectangle;
            // The thumb width is the view's share of the canvas, kept between m_ScrollMinSize and
            // the track width. For example, a 400 px track with a 10 minute view of a 40 minute
            // canvas gives 100 px.
            m_ScrollRectangle.Width = Max(m_ScrollMinSize, Min((Int32)Floor(m_ScrollRectangle.Width * m_View.Length.Ticks / (Double)m_Canvas.Length.Ticks), m_ScrollRectangle.Width));
            // The view's offset into the scrollable time maps onto the track's free space. With
            // 300 px free, a 40 minute canvas and a 10 minute view starting 15 minutes in, the
            // thumb moves 300 * 15 / 30 = 150 px.
            m_ScrollRectangle.X += (Int32)((m_ScrollBoxRectangle.Width - m_ScrollRectangle.Width) * (m_View.Begin - m_Canvas.Begin).Ticks / (m_Canvas.Length - m_View.Length).Ticks);

            // This strip, one pixel above the track and as wide as the grid, is the area
            // invalidated when the tip appears or disappears.
            m_TipBoxRectangle = new Rectangle
            {
                X = m_GridRectangle.X,
                Y = m_ScrollBoxRectangle.Y - tipSize.Height - 1,
                Width = m_GridRectangle.Width,
                Height = tipSize.Height
            };
        }

        /// <summary>
        ///     Tries to plot a given row into a polygon.
        /// </summary>
        /// <param name="o">A row.</param>
        /// <param name="polygon">The output polygon.</param>
        /// <returns>True if the row is inside the view range.</returns>
        private Boolean TryPlot(Row o, out Polygon polygon)
        {
            List<Point> points;
            Network.HistoryEntry entry;
            // whole and last are the start and end times of the visible window.
            TimeSpan whole = m_View.Begin;
            TimeSpan last = m_View.Begin + m_View.Length;

            Int32 n = o.Network.History.Count;
#pragma warning disable 219
            Boolean success = true;
#pragma warning restore
            Int32 first = 0, index = 0, begin, end, mid, x, y;
            Double m;
            if (success)
            {
                // A row whose last entry is older than the view start has nothing to show. The
                // binary search then finds the last entry at or before the view start, or entry 0,
                // so the line enters from beyond the left edge. Both searches rely on History
                // being in ascending Time order.
                success = whole <= o.Network.History[n - 1].Time;
                if (success)
                {
                    for (begin = 0, end = n - 1; 1 < end - begin; )
                    {
                        mid = (begin + end) / 2;
                        if (whole < o.Network.History[mid].Time)
                        {
                            end = mid;
                        }
                        else
                        {
                            begin = mid;
                        }
                    }
                    first = begin;
                }
            }
            if (success)
            {
                // A row whose first entry is newer than the view end has nothing to show.
                success = o.Network.History[0].Time <= last;
                if (success)
                {
                    // This search ends on the first entry at or after the view end, or the last
                    // entry, so the line leaves past the right edge. OnPaint clips the overhang to
                    // the grid.
                    for (begin = 0, end = n - 1; 1 < end - begin; )
                    {
                        mid = (begin + end) / 2;
                        if (o.Network.History[mid].Time < last)
                        {
                            begin = mid;
                        }
                        else
                        {
                            end = mid;
                        }
                    }
                    index = end;
                }
            }
            // TryPlot returns false when the view lies entirely before or after the row's history,
            // and the row is then not drawn.
            if (success && first <= index)
            {
                points = new List<Point>(index - first + 1);
                for (Int32 i = first; i <= index; i++)
                {
                    entry = o.Network.History[i];
                    // An absent entry is plotted at -100, which is the grid bottom.
                    m = entry.Flags.HasFlag(Absent) ? -100 : entry.Signal;
                    // Time maps linearly onto the grid width relative to the view. For example, an
                    // entry halfway through the view lands at Left + Width / 2.
                    x = m_GridRectangle.Left + (Int32)(m_GridRectangle.Width * (entry.Time.Ticks - whole.Ticks) / (last.Ticks - whole.Ticks));
                    // Signals are 0 at the top and -100 at the bottom. For example, with Height
                    // 200, a signal of -30 gives Top + 60.
                    y = m_GridRectangle.Top - (Int32)(m_GridRectangle.Height * m / 100);
                    if (!entry.Flags.HasFlag(Absent))
                    {
                        // When a present entry begins, resumes, or follows an absent entry, a
                        // point at the grid bottom under it makes the line rise vertically instead
                        // of sloping in from the previous point.
                        if (entry.Flags.HasFlag(Begin) || entry.Flags.HasFlag(Resume) || 0 < i && o.Network.History[i - 1].Flags.HasFlag(Absent))
                        {
                            points.Add(new Point(x, m_GridRectangle.Bottom));
                        }
                    }
                    // If the two previous points already lie on this y, the last one is moved
                    // instead of adding another, so a flat run keeps only its two end points.
                    if (2 <= points.Count && points[points.Count - 2].Y == y && points[points.Count - 1].Y == y)
                    {
                        points[points.Count - 1] = new Point(x, y);
                    }
                    else
                    {
                        points.Add(new Point(x, y));
                    }
                    // When a present entry pauses, or the next entry is absent, the line drops
                    // straight to the bottom.
                    if (!entry.Flags.HasFlag(Absent) && (entry.Flags.HasFlag(Pause) || i + 1 < o.Network.History.Count && o.Network.History[i + 1].Flags.HasFlag(Absent)))
                    {
                        points.Add(new Point(x, m_GridRectangle.Bottom));
                    }
                }
                // Only the row that is Dashboard's current row gets a filled polygon, so at most
                // one polygon in m_Drawings is filled.
                polygon = new Polygon(points, o.Tone, (Object)o == Dashboard.Default.Current);
                success = true;
            }
            else
            {
                polygon = null;
                success = false;
            }
            return success;
        }

        /// <summary>
        ///     Called when the chart must be redrawn for checked networks.
        /// </summary>
        private void PlotCheckedNetworks()
        {
            // m_Drawings is rebuilt from scratch on every call from the checked rows, so unchecked
            // or out-of-view rows disappear.
            m_Drawings.Clear();
            foreach (Row o in Dashboard.Default)
            {
                Polygon polygon;
                if (o.IsChecked && TryPlot(o, out polygon))
                {
                    m_Drawings.Add(o, polygon);
                }
            }
        }

        /// <summary>
        ///     Measures polygon overlay rate for the associated mouse position.
        /// </summary>
        private float GetPolygonOverlayRate(Polygon o, Point mouse)
        {
            // dock is the point on the grid's top edge directly above the mouse. The result is the
            // fraction of the way from the mouse up to dock at which the polyline crosses that
            // vertical segment: 0 means at the mouse, 1 means at the top, and NaN means no
            // crossing.
            PointF dock = new PointF(mouse.X, m_GridRectangle.Top);
            PointF first = PointF.Empty;
            PointF last = (PointF)o.Points[o.Points.Count - 1];
            Int32 index = 0;
            #pragma warning disable 219, 1717
            Boolean success = true;
            #pragma warning restore
            Int32 begin, end, mid;
            Single y;

            if (success)
            {
                // Both searches fail when the mouse lies outside the polyline's x range. They end
                // with first as the last point at or left of the mouse and last as the first point
                // at or right of it.
                success = mouse.X <= last.X;
                if (success)
                {
                    for (begin = 0, end = o.Points.Count - 1; 1 < end - begin; )
                    {
                        mid = (begin + end) / 2;
                        if (mouse.X < o.Points[mid].X)
                        {
                            end = mid;
                        }
                        else
                        {
                            begin = mid;
                        }
                    }
                    first = (PointF)o.Points[begin];
                    index = begin;
                }
            }
            if (success)
            {
                success = first.X <= mouse.X;
                if (success)
                {
                    for (begin = 0, end = o.Points.Count - 1; 1 < end - begin; )
                    {
                        mid = (begin + end) / 2;
                        if (o.Points[mid].X < mouse.X)
                        {
                            begin = mid;
                        }
                        else
                        {
                            end = mid;
                        }
                    }
                    last = (PointF)o.Points[end];
                }
            }
            if (success)
            {
                // Bracketing points that share an x come from a vertical rise or drop, or from the
                // mouse sitting exactly on a vertex. A neighbour at index - 1 or index + 1 that
                // lies higher replaces first. A hit counts only if first is still in the mouse's
                // column and the higher end is not below the mouse.
                if (first.X == last.X)
                {
                    if (0 < index)
                    {
                        if (o.Points[index - 1].Y < first.Y)
                        {
                            first = (PointF)o.Points[index - 1];
                        }
                    }
                    if (index < o.Points.Count - 1)
                    {
                        if (o.Points[index + 1].Y < first.Y)
                        {
                            first = (PointF)o.Points[index + 1];
                        }
                    }

                    y = Min(first.Y, last.Y);
                    if (first.X == mouse.X && y <= mouse.Y)
                    {
                        return (mouse.Y - y) / (mouse.Y - dock.Y);
                    }
                }
                else
                {
                    // Because dock.X equals mouse.X, this reduces to (mouse.Y - lineY) / (mouse.Y
                    // - top), where lineY is the segment's height at the mouse's x. For example,
                    // with top 10, mouse at 110 and line at 60, the result is 0.5.
                    Single m = (mouse.Y - first.Y - (last.Y - first.Y) * ((mouse.X - first.X) / (last.X - first.X))) / (mouse.Y - dock.Y - (last.Y - first.Y) * ((mouse.X - dock.X) / (last.X - first.X)));
                    // Values outside 0..1 mean the line passes below the mouse or above the grid
                    // top, so they do not count as hits.
                    if (0 <= m && m <= 1)
                    {
                        return m;
                    }
                }
            }
            return Single.NaN;
        }

        /// <summary>
        ///     Called when a tip must be shown.
        /// </summary>
        private void ShowTip(Int32 origin)
        {
            // The tip is not shown at once. ShowTipTimer_Tick sets m_IsTipVisible when the timer
            // fires, and the stored origin is the x position PaintTip later converts to a time.
            m_ShowTipTimer.Start();
            m_TipOrigin = origin;
        }

        /// <summary>
        ///     Called when a tip must be hidden.
        /// </summary>
        private void HideTip()
        {
            // Stopping the show timer cancels a pending tip even when none is visible yet.
            m_ShowTipTimer.Enabled = false;
            if (m_IsTipVisible)
            {
                m_HideTipTimer.Enabled = false;
                m_IsTipVisible = false;
                Invalidate(m_TipBoxRectangle);
            }
        }

        /// <summary>
        ///     Called when a grid must be drawn.
        /// </summary>
        private void PaintGrid(Graphics gs)
        {
            Int32 x;
            Int32 y;
            Point point;
            Size size;
            String label;
            TimeSpan whole;

            // draw horizontal lines
            for (Int32 i = 1; i <= 9; i++)
            {
                // The nine inner lines sit at tenths of the grid height. Their labels are
                // right-aligned against the grid's left edge, with m_LabelMargin between them.
                y = m_GridRectangle.Top + m_GridRectangle.Height * i / 10;

                using (Pen pen = new Pen(m_HorizontalLineColor))
                {
                    pen.DashPattern = new Single[] {1, 1};
                    gs.DrawLine(pen, m_GridRectangle.Left, y, m_GridRectangle.Right, y);
                }
                label = GetSignalLabel(i);
                size = GetLabelMeasure(gs, label);
                point = new Point(m_GridRectangle.Left - m_LabelMargin - size.Width, y - size.Height / 2);

                using (Brush brush = new SolidBrush(m_LabelColor))
                using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap})
                {
                    gs.DrawString(label, Font, brush, new Rectangle(point, size), format);
                }
            }

            // draw vertical lines
            whole = Clock.FromLocalDateTime(new DateTime(Milestone.Ticks * (Clock.ToLocalDateTime(m_View.Begin).Ticks / Milestone.Ticks)));
            for (; whole < m_View.Begin; whole += Milestone)
            {
            }
            // Each tick is placed by its offset into the view and labelled with the short time
            // pattern, centred under the line.
            for (TimeSpan span = whole; span <= m_View.Begin + m_View.Length; span += Milestone)
            {
                x = m_GridRectangle.Left + (Int32)(m_GridRectangle.Width * (span - m_View.Begin).Ticks / m_View.Length.Ticks);

                using (Pen pen = new Pen(m_VerticalLineColor))
                {
                    pen.DashPattern = new Single[] {1, 1};
                    gs.DrawLine(pen, x, m_GridRectangle.Top, x, m_GridRectangle.Bottom);
                }
                label = Clock.ToLocalDateTime(span).ToString(DateTimeFormatInfo.CurrentInfo.ShortTimePattern);
                size = GetLabelMeasure(gs, label);
                point = new Point(x - size.Width / 2, m_GridRectangle.Bottom + m_LabelMargin);

                using (Brush brush = new SolidBrush(m_LabelColor))
                using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
                {
                    gs.DrawString(label, Font, brush, new Rectangle(point, size), format);
                }
            }

            // draw grid
            for (Int32 i = 0; i <= 10; i += 10)
            {
                y = m_GridRectangle.Top + m_GridRectangle.Height * i / 10;

                using (Pen pen = new Pen(m_HorizontalBorderColor))
                {
                    gs.DrawLine(pen, m_GridRectangle.Left, y, m_GridRectangle.Right, y);
                }
                label = GetSignalLabel(i);
                size = GetLabelMeasure(gs, label);
                point = new Point(m_GridRectangle.Left - m_LabelMargin - size.Width, y - size.Height / 2);

                using (Brush brush = new SolidBrush(m_LabelColor))
                using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
                {
                    gs.DrawString(label, Font, brush, new Rectangle(point, size), format);
                }
            }
        }

        /// <summary>
        ///     Called when a scroll widget must be drawn.
        /// </summary>
        private void PaintScroll(Graphics gs)
        {
            String label;
            Size size;
            Point point;

            // draw begin time
            label = Clock.ToLocalDateTime(m_Canvas.Begin).ToString(DateTimeFormatInfo.CurrentInfo.LongTimePattern);
            size = GetLabelMeasure(gs, label);
            point = new Point(m_GridRectangle.Left, Size.Height - m_ChartPadding - (Max(m_ScrollThickness, size.Height) - size.Height) / 2 - size.Height);
            using (Brush brush = new SolidBrush(m_LabelColor))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
            {
                gs.DrawString(label, Font, brush, new Rectangle(point, size), format);
            }

            // draw end time
            label = Clock.ToLocalDateTime(m_Canvas.Begin + m_Canvas.Length).ToString(DateTimeFormatInfo.CurrentInfo.LongTimePattern);
            size = GetLabelMeasure(gs, label);
            point = new Point(m_GridRectangle.Right - size.Width, Size.Height - m_ChartPadding - (Max(m_ScrollThickness, size.Height) - size.Height) / 2 - size.Height);

            using (Brush brush = new SolidBrush(m_LabelColor))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
            {
                gs.DrawString(label, Font, brush, new Rectangle(point, size), format);
            }

            using (Pen pen = new Pen(m_ScrollLineColor))
            {
                pen.DashPattern = new Single[] { 1, 1 };
                // A dashed line through the middle of the track shows the full canvas extent
                // behind the thumb.
                gs.DrawLine(pen, new Point(m_ScrollBoxRectangle.Left, m_ScrollBoxRectangle.Top + m_ScrollBoxRectangle.Height / 2), new Point(m_ScrollBoxRectangle.Right, m_ScrollBoxRectangle.Top + m_ScrollBoxRectangle.Height / 2));
            }

            // The hover flag is maintained by OnMouseMove and OnMouseLeave.
            if (m_IsScrollHovered)
            {
                using (Brush brush = new SolidBrush(m_ScrollHoveredColor))
                {
                    gs.FillRectangle(brush, m_ScrollRectangle);
                }
            }
            else
            {
                using (Brush brush = new SolidBrush(m_ScrollColor))
                {
                    gs.FillRectangle(brush, m_ScrollRectangle);
                }
            }
        }

        /// <summary>
        ///     Called when a polygon must be drawn.
        /// </summary>
        private void PaintPolygon(Graphics gs, Polygon o)
        {
            if (o.Filled)
            {
                // The filled shape is closed by two extra points: the grid bottom under the last
                // point, then the grid bottom under the first. The polygon therefore reaches down
                // to the bottom edge.
                Point[] fillPoints = new Point[o.Points.Count + 2];
                o.Points.CopyTo(fillPoints, 0);
                fillPoints[fillPoints.Length - 2] = new Point(fillPoints[fillPoints.Length - 3].X, m_GridRectangle.Bottom);
                fillPoints[fillPoints.Length - 1] = new Point(fillPoints[0].X, m_GridRectangle.Bottom);
                // An alpha of 35 keeps the fill translucent, so lines behind it stay visible.
                using (Brush brush = new SolidBrush(Color.FromArgb(35, o.Tone)))
                {
                    gs.FillPolygon(brush, fillPoints);
                }
            }
            using (Pen pen = new Pen(o.Tone, 2) { LineJoin = LineJoin.MiterClipped })
            {
                gs.DrawLines(pen, o.Points.ToArray());
            }
        }

        /// <summary>
        ///     Called when plygons must be drawn.
        /// </summary>
        private void PaintPolygons(Graphics gs)
        {
            // Unfilled polygons are painted first, and the filled current row is held back and
            // painted last so it lies on top.
            Polygon current = null;
            foreach (KeyValuePair<Row, Polygon> o in m_Drawings)
            {
                if (o.Value.Filled)
                {
                    current = o.Value;
                }
                else
                {
                    PaintPolygon(gs, o.Value);
                }
            }
            if (current != null)
            {
                PaintPolygon(gs, current);
            }
        }

        /// <summary>
        ///     Called when a tip must be draw.
        /// </summary>
        private void PaintTip(Graphics gs)
        {
            String label;
            Size size;
            Rectangle rectangle;

            // The tip's x position within the track maps onto the whole canvas, not the view. For
            // example, with a track at x 100 that is 400 px wide, an origin of 200 on a 40 minute
            // canvas shows the time 10 minutes after the canvas begin.
            label = Clock.ToLocalDateTime(TimeSpan.FromTicks(m_Canvas.Begin.Ticks + m_Canvas.Length.Ticks * (m_TipOrigin - m_ScrollBoxRectangle.X) / m_ScrollBoxRectangle.Width)).ToString(DateTimeFormatInfo.CurrentInfo.LongTimePattern);
            size = GetLabelMeasure(gs, label);
            // The tip is centred on the mouse x and sits one pixel above the track, inside the
            // strip m_TipBoxRectangle invalidates.
            rectangle = new Rectangle(new Point(m_TipOrigin - size.Width / 2, m_ScrollBoxRectangle.Y - size.Height - 1), size);
            using (Brush brush = new SolidBrush(m_TipBackgroundColor))
            {
                gs.FillRectangle(brush, rectangle);
            }
            using (Pen pen = new Pen(m_TipBorderColor))
            {
                // The border is shrunk by one pixel because DrawRectangle also paints the right
                // and bottom edge pixels, which would otherwise fall outside the filled area.
                gs.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
            }
            using (Brush brush = new SolidBrush(m_LabelColor))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
            {
                gs.DrawString(label, Font, brush, rectangle, format);
            }
        }
    }
}
