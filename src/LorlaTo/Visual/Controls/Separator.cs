using System.Drawing;
using System.Windows.Forms;

namespace LorlaTo.Controls
{
    /// <summary>
    /// A line across the middle of its bounds in ForeColor: horizontal when it is wider than high,
    /// else vertical; dashed by DashPattern when one is set.
    /// </summary>
    public class Separator : Control
    {
        private float[] m_DashPattern;

        /// <summary>
        /// Lengths of dashes and gaps in line widths (as Pen.DashPattern); null or empty draws a
        /// solid line.
        /// </summary>
        public float[] DashPattern
        {
            get { return m_DashPattern; }
            set
            {
                m_DashPattern = value;
                Invalidate();
            }
        }

        public AutoSizeMode AutoSizeMode
        {
            get { return GetAutoSizeMode(); }
            set { SetAutoSizeMode(value); }
        }

        public Separator()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint(args);

            using (Pen pen = new Pen(ForeColor))
            {
                if (m_DashPattern != null && m_DashPattern.Length > 0)
                    pen.DashPattern = m_DashPattern;

                if (Width >= Height)
                    args.Graphics.DrawLine(pen, 0, Height / 2, Width, Height / 2);
                else
                    args.Graphics.DrawLine(pen, Width / 2, 0, Width / 2, Height);
            }
        }
    }
}
