/*
 * Draws a thin horizontal separator for a drop-down menu. It sizes itself to the line plus its
 * padding and paints its back colour, then one line in its fore colour inset by the padding.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Separatorline right above MenuStrip item
    /// </summary>
    public class MenuSeparator : ToolStripSeparator
    {
        private const int THICKNESS = 1;

        /// <summary>
        /// The width is the current width plus horizontal padding, capped at the constraint; the
        /// height is 1 plus vertical padding, so 2 top and 2 bottom gives 5.
        /// </summary>
        public override Size GetPreferredSize(Size constrainingSize)
        {
            return new Size(
                Math.Min(Width + Padding.Horizontal, constrainingSize.Width),
                THICKNESS + Padding.Vertical);
        }

        protected override void OnPaint(PaintEventArgs args)
        {
            using (Brush b = new SolidBrush(BackColor))
            {
                args.Graphics.FillRectangle(b, 0, 0, Width, Height);
            }

            using (Pen p = new Pen(ForeColor))
            {
                // The right end is Width - 1 - Padding.Right because the last pixel column is at
                // Width - 1.
                args.Graphics.DrawLine(
                    p,
                    Padding.Left, Padding.Top,
                    Width - 1 - Padding.Right, Padding.Top);
            }
        }
    }
}
