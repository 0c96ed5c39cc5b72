/*
 * Connects the chart to WinForms: it scales the layout constants with the control, runs the paint
 * sequence, and turns clicks, drags, double clicks and wheel turns into a new current row or a new
 * view start. Each scroll change moves m_View.Begin within the canvas, invalidates, and raises
 * Scrolling with the view position as a fraction of the scrollable range. m_IsScrollVisible, set
 * during paint, gates the scroll input. m_IsScrollTracked marks a drag, during which UpdateView
 * only sets m_MustBeUpdated, and OnMouseUp then applies the update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using static System.Math;

namespace LorlaTo.Discover.Details
{
    public partial class Chart
    {
        /// <summary>
        ///     Called when scaling a control is enabled.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // The design-time constants are scaled by the control's scale factor. For example, a
            // factor of 1.5 turns PADDING 10 into 15. The scroll thickness uses the height factor
            // and the rest use the width factor.
            m_ChartPadding = (Int32)(factor.Width * PADDING);
            m_LabelMargin = (Int32)(factor.Width * LABEL_MARGIN);
            m_ScrollThickness = (Int32)(factor.Height * SCROLL_THICKNESS);
            m_ScrollMargin = (Int32)(factor.Width * SCROLL_MARGIN);
            m_ScrollMinSize = (Int32)(factor.Width * SCROLL_MIN_SIZE);
        }

        /// <summary>
        ///     Raises the Paint event.
        /// </summary>
        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint(args);

            // Layout is recomputed on every paint because it depends on measured text and on the
            // current canvas and view ranges.
            UpdateLayout(args.Graphics);
            PaintGrid(args.Graphics);

            // Polylines are replotted only when the invalidated area touches the grid. Clipping to
            // the grid trims the points TryPlot places beyond the view edges, and restoring the
            // state keeps the clip and smoothing out of the scrollbar painting.
            if (args.ClipRectangle.IntersectsWith(m_GridRectangle))
            {
                GraphicsState state = args.Graphics.Save();
                args.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                args.Graphics.SetClip(m_GridRectangle);
                PlotCheckedNetworks();
                PaintPolygons(args.Graphics);
                args.Graphics.Restore(state);
            }
            // The scrollbar exists only while the view is shorter than the canvas. The flag set
            // here enables the drag, double click, wheel and hover handling.
            if (m_View.Length < m_Canvas.Length)
            {
                PaintScroll(args.Graphics);
                m_IsScrollVisible = true;
                if (m_IsTipVisible)
                {
                    PaintTip(args.Graphics);
                }
            }
            else
            {
                m_IsScrollVisible = false;
            }
        }

        /// <summary>
        ///     Raises the MouseClick event.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs args)
        {
            base.OnMouseClick(args);
            if (m_GridRectangle.Contains(args.Location))
            {
                // Starting at 1 accepts only crossings strictly below the top edge. The smallest
                // rate wins, which is the line nearest above the click. NaN misses fail every
                // comparison and are skipped. If nothing is hit, the current row stays unchanged.
                Double max = 1;
                Double value;
                Row result = null;
                foreach (KeyValuePair<Row, Polygon> o in m_Drawings)
                {
                    value = GetPolygonOverlayRate(o.Value, args.Location);
                    if (value < max)
                    {
                        max = value;
                        result = o.Key;
                    }
                }
                if (result != null)
                {
                    Dashboard.Default.Current = result;
                }
            }
        }

        /// <summary>
        ///     Raises the MouseDoubleClick event.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs args)
        {
            base.OnMouseDoubleClick(args);
            if (m_ScrollBoxRectangle.Contains(args.Location))
            {
                // A double click jumps the view so that the click's position along the track is
                // its share of the scrollable time. For example, clicking halfway along a 40
                // minute canvas with a 10 minute view starts the view 15 minutes in.
                TimeSpan begin = TimeSpan.FromTicks(m_Canvas.Begin.Ticks + Max(0, (m_Canvas.Length - m_View.Length).Ticks) * (args.X - m_ScrollBoxRectangle.X) / m_ScrollBoxRectangle.Width);
                if (m_View.Begin != begin)
                {
                    m_View.Begin = begin;
                    HideTip();
                    Invalidate();
                    OnScrolling(new ScrollEventArgs((Double)(m_View.Begin - m_Canvas.Begin).Ticks / (m_Canvas.Length - m_View.Length).Ticks));
                }
            }
        }

        /// <summary>
        ///     Raises the MouseDown event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs args)
        {
            base.OnMouseDown(args);
            if (args.Button == MouseButtons.Left && m_IsScrollVisible && !m_IsScrollTracked && m_ScrollRectangle.Contains(args.Location))
            {
                // m_Offset keeps the grab point inside the thumb during the drag. Capture keeps
                // mouse moves arriving even outside the control.
                m_Offset = args.X - m_ScrollRectangle.X;
                Capture = true;
                m_IsScrollTracked = true;
                HideTip();
            }
        }

        /// <summary>
        ///     Raises the MouseMove event.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs args)
        {
            base.OnMouseMove(args);
            Int32 origin;
            TimeSpan begin;
            Boolean hovered;
            if (m_IsScrollTracked)
            {
                // The thumb's left edge is clamped to the track's free space. For example, with a
                // track at x 100 that is 400 px wide and a 100 px thumb, origins run from 100 to
                // 400, and 250 maps to half the scrollable time.
                origin = Max(m_ScrollBoxRectangle.X, Min(args.Location.X - m_Offset, m_ScrollBoxRectangle.X + m_ScrollBoxRectangle.Width - m_ScrollRectangle.Width));
                begin = TimeSpan.FromTicks(m_Canvas.Begin.Ticks + Max(0, (m_Canvas.Length - m_View.Length).Ticks) * (origin - m_ScrollBoxRectangle.X) / (m_ScrollBoxRectangle.Width - m_ScrollRectangle.Width));
                if (m_View.Begin != begin)
                {
                    m_View.Begin = begin;
                    Invalidate();
                    OnScrolling(new ScrollEventArgs((Double)(m_View.Begin - m_Canvas.Begin).Ticks / (m_Canvas.Length - m_View.Length).Ticks));
                }
            }
            else if (m_IsScrollVisible)
            {
                hovered = m_ScrollRectangle.Contains(args.Location);
                if (m_IsScrollHovered != hovered)
                {
                    m_IsScrollHovered = hovered;
                    Invalidate(m_ScrollBoxRectangle);
                }
                // Each move restarts the tip delay, so the tip shows only after the mouse rests
                // over the track.
                HideTip();
                if (m_ScrollBoxRectangle.Contains(args.Location))
                {
                    ShowTip(args.X);
                }
            }
        }

        /// <summary>
        ///     Raises the MouseLeave event.
        /// </summary>
        protected override void OnMouseLeave(EventArgs args)
        {
            base.OnMouseLeave(args);
            HideTip();
            if (m_IsScrollHovered)
            {
                m_IsScrollHovered = false;
                Invalidate(m_ScrollBoxRectangle);
            }
        }

        /// <summary>
        ///     Raises the MouseUp event.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs args)
        {
            base.OnMouseUp(args);
            if (args.Button == MouseButtons.Left && m_IsScrollTracked)
            {
                m_IsScrollTracked = false;
                Capture = false;
                // A data update that arrived during the drag was deferred, and it is applied now
                // that tracking has ended.
                if (m_MustBeUpdated)
                {
                    m_MustBeUpdated = false;
                    UpdateView();
                }
            }
        }

        /// <summary>
        ///     Raises the MouseWheel event.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs args)
        {
            base.OnMouseWheel(args);
            if (m_IsScrollVisible)
            {
                // Each 120-unit wheel notch moves the view by a sixtieth of its length, and
                // scrolling up goes earlier in time. For example, a 60 minute view moves one
                // minute per notch. The integer division drops deltas under 120. The result is
                // clamped to the canvas.
                TimeSpan begin = TimeSpan.FromTicks(Max(m_Canvas.Begin.Ticks, Min(m_View.Begin.Ticks - args.Delta / 120 * (m_View.Length.Ticks / 60), (m_Canvas.Begin + m_Canvas.Length - m_View.Length).Ticks)));
                if (m_View.Begin != begin)
                {
                    m_View.Begin = begin;
                    HideTip();
                    Invalidate();
                    OnScrolling(new ScrollEventArgs((Double)(m_View.Begin - m_Canvas.Begin).Ticks / (m_Canvas.Length - m_View.Length).Ticks));
                }
            }
        }
    }
}
