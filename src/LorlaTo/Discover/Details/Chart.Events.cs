using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using static System.Math;

using static LorlaTo.Discover.Network.HistoryEntry.FlagTypes;

namespace LorlaTo.Discover.Details
{
    public partial class Chart
    {
        /// <summary>
        ///     Called when a view must be updated.
        /// </summary>
        /// <param name="autoscroll">True if necessary to autoscroll to the end.</param>
        public void UpdateView(Boolean autoscroll = false)
        {
            if (m_IsScrollTracked)
            {
                // A drag is in progress, so the canvas is left alone until mouse up. OnMouseUp
                // then calls this method again.
                m_MustBeUpdated = true;
            }
            else
            {
                if (m_IsFirstUpdate)
                {
                    m_IsFirstUpdate = false;
                    // The canvas is anchored at the first update time and only grows after that.
                    m_Canvas.Begin = Dashboard.Default.UpdateTimePoint;
                    m_View.Begin = TimeSpan.FromTicks(Max(m_Canvas.Begin.Ticks, (m_Canvas.Begin + m_Canvas.Length - m_View.Length).Ticks));
                }
                m_Canvas.Length = Dashboard.Default.UpdateTimePoint - m_Canvas.Begin;
                if (autoscroll)
                {
                    // Keeps the view's end on the canvas end, or starts it at the canvas begin if
                    // the canvas is still shorter than the view.
                    m_View.Begin = TimeSpan.FromTicks(Max(m_Canvas.Begin.Ticks, (m_Canvas.Begin + m_Canvas.Length - m_View.Length).Ticks));
                }
                Invalidate();
            }
        }

        /// <summary>
        ///     Called when the view must autoscroll to the end.
        /// </summary>
        public void Autoscroll()
        {
            TimeSpan begin = TimeSpan.FromTicks(Max(m_Canvas.Begin.Ticks, (m_Canvas.Begin + m_Canvas.Length - m_View.Length).Ticks));
            if (m_View.Begin != begin)
            {
                m_View.Begin = begin;
                Invalidate();
            }
        }

        /// <summary>
        ///     Called when the user changes the scroll value.
        /// </summary>
        private void OnScrolling(ScrollEventArgs args)
        {
            Scrolling?.Invoke(this, args);
        }

        /// <summary>
        ///     Called when the value of row checked state changes.
        /// </summary>
        /// <param name="args">The arguments.</param>
        private void Dashboard_RowIsCheckedChanged(Object sender, RowEventArgs args)
        {
            Invalidate();
        }

        /// <summary>
        ///     Called when the value of current row changes.
        /// </summary>
        private void Dashboard_CurrentChanged(Object sender, EventArgs args)
        {
            Invalidate();
        }
    }
}
