/*
 * Declares the chart control with its Scrolling event, the Milestone grid step and the Viewport
 * length, plus two nested types. Polygon holds one plotted row's points, colour and fill flag.
 * Range is a start time with a length and is used for both the whole recorded canvas and the
 * visible view. Setting Viewport keeps the view's end time where it was and then clamps its start
 * into the canvas.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using static System.Math;

namespace LorlaTo.Discover.Details
{
    public partial class Chart : Control
    {
        /// <summary>
        /// Raised by the mouse handlers whenever the user moves the view, with its position as a
        /// fraction of the scrollable range.
        /// </summary>
        [Browsable(true)]
        public event ScrollEventHandler Scrolling;

        /// <summary>
        /// The spacing of the vertical grid lines and their time labels.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan Milestone { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan Viewport
        {
            get
            {
                return m_View.Length;
            }
            set
            {
                if (0 <= value.Ticks)
                {
                    // Shifting the start by the change in length keeps the end fixed. For example,
                    // a view at 10 of length 5 resized to 3 starts at 12 and still ends at 15.
                    // Negative lengths are ignored.
                    m_View.Begin += m_View.Length - value;
                    m_View.Length = value;
                    // The start is then clamped so the view stays within the canvas.
                    m_View.Begin = TimeSpan.FromTicks(Max(m_Canvas.Begin.Ticks, Min(m_View.Begin.Ticks, (m_Canvas.Begin + m_Canvas.Length - m_View.Length).Ticks)));
                }
            }
        }

        /// <summary>
        /// Only the current row's polygon is filled.
        /// </summary>
        private class Polygon
        {
            private readonly List<Point> m_Points;
            private readonly Color m_Tone;
            private readonly bool m_Filled;

            public List<Point> Points
            {
                get
                {
                    return m_Points;
                }
            }

            public Color Tone
            {
                get
                {
                    return m_Tone;
                }
            }

            public bool Filled
            {
                get
                {
                    return m_Filled;
                }
            }

            public Polygon(List<Point> points, Color tone, bool filled)
            {
                // The list is stored as given, and PaintPolygon reads it directly.
                m_Points = points;
                m_Tone = tone;
                m_Filled = filled;
            }
        }

        /// <summary>
        /// A time interval given as a start and a length. ToString shows it as half-open in ticks.
        /// </summary>
        private struct Range
        {
            private TimeSpan m_Begin;
            private TimeSpan m_Length;
            public TimeSpan Begin
            {
                get
                {
                    return m_Begin;
                }
                set
                {
                    m_Begin = value;
                }
            }

            public TimeSpan Length
            {
                get
                {
                    return m_Length;
                }
                set
                {
                    m_Length = value;
                }
            }

            public override string ToString()
            {
                return string.Format("[{0}, {1})", m_Begin.Ticks, m_Length.Ticks);
            }
        }
    }
}
