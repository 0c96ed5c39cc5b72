using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using static System.Math;

namespace LorlaTo.Discover.Details
{
    public partial class Chart
    {
        /// <summary>
        ///     Called when the display must be changed to a first position.
        /// </summary>
        private void ShowTipTimer_Tick(Object sender, EventArgs args)
        {
            m_ShowTipTimer.Stop();
            // Starts the countdown that later removes the tip automatically.
            m_HideTipTimer.Start();
            m_IsTipVisible = true;
            Invalidate(m_TipBoxRectangle);
        }

        /// <summary>
        ///     Called when the display must be changed to a second position.
        /// </summary>
        private void HideTipTimer_Tick(Object sender, EventArgs args)
        {
            m_HideTipTimer.Stop();
            m_IsTipVisible = false;
            Invalidate(m_TipBoxRectangle);
        }
    }
}
