/*
 * Draws a small DPI-scaled marker bitmap, a gray-ringed white disc with a pulsing red dot and a
 * blue arc, and redraws it on each 20 ms timer tick. AnimateProgress shows an arc growing
 * clockwise from the top through part current of count, and AnimateSpin shows a rotating 80-degree
 * arc; both reset state, draw once and start the timer, and Reset stops it. Every redraw swaps in
 * a new Image and raises ImageUpdated; ticks come from System.Timers.Timer, so handlers then run
 * on a thread-pool thread rather than the UI thread.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Timers;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;
using LorlaTo.Properties;

namespace LorlaTo.Survey
{
    public sealed class ScanMarkerPainter
    {
        private readonly Control m_Parent;
        private readonly System.Timers.Timer m_AnimationTimer;
        private Bitmap m_Image;
        private Size m_ImageSize;

        private bool m_IsProgressStyleEnabled;
        private int m_ProgressPartCount;
        private int m_ProgressPartCurrent;
        private float m_Value;
        private float m_BlinkValue;

        public event EventHandler ImageUpdated;

        public Bitmap Image { get { return m_Image; } }
        public Size ImageSize { get { return m_ImageSize; } }

        public ScanMarkerPainter(Control parent)
        {
            if (parent == null) { throw new ParameterException("parent", parent, null); }

            m_Parent = parent;
            m_AnimationTimer = new System.Timers.Timer();
            m_AnimationTimer.Interval = 20;
            m_Image = null;
            m_ImageSize = new Size(0, 0);

            m_IsProgressStyleEnabled = false;
            m_ProgressPartCount = 1;
            m_ProgressPartCurrent = 0;
            m_Value = 0.0F;
            m_BlinkValue = 0.0F;

            m_AnimationTimer.Elapsed += AnimationTimer_Elapsed;
        }

        public void Reset()
        {
            m_AnimationTimer.Stop();

            m_IsProgressStyleEnabled = false;
            // The part count drops to 0 here, but it is only divided by in the progress style,
            // which AnimateProgress always sets with a count of at least 1.
            m_ProgressPartCount = 0;
            m_ProgressPartCurrent = 0;
            m_Value = 0.0F;
            m_BlinkValue = 0.0F;
        }

        public void AnimateProgress(int count, int current)
        {
            if (count <= 0) { throw new ParameterException("count", count, null); }
            if (current < 0 || count <= current) { throw new ParameterException("current", current, null); }

            Reset();
            m_IsProgressStyleEnabled = true;
            m_ProgressPartCount = count;
            m_ProgressPartCurrent = current;

            UpdateImage();
            m_AnimationTimer.Start();
        }

        public void AnimateSpin()
        {
            Reset();

            UpdateImage();
            m_AnimationTimer.Start();
        }

        private void UpdateImage()
        {
            // Create a bitmap
            float scale;
            using (Graphics graphics = m_Parent.CreateGraphics())
            {
                // Scale is relative to 96 DPI: at 144 DPI it is 1.5, giving a 30-pixel marker on a
                // 31-by-31 bitmap.
                scale = Math.Min(graphics.DpiX, graphics.DpiY) / 96.0F;
            }

            int size = (int)(20 * scale);
            var image = new Bitmap(size + 1, size + 1, PixelFormat.Format32bppPArgb);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                // Paint a marker
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                RectangleF rect = new Rectangle(0, 0, size, size);
                graphics.FillEllipse(Brushes.LightGray, rect);

                int scaledUnit = (int)(1 * scale);
                rect.Inflate(-scaledUnit, -scaledUnit);
                graphics.FillEllipse(Brushes.White, rect);

                scaledUnit = (int)(2 * scale);
                rect.Inflate(-scaledUnit, -scaledUnit);

                // The red dot grows with the blink value. At scale 1 the rect is 20, then 18, then
                // 14; blinkLimit is 7, so blink 0 gives offset -7 and a zero-size rect that is
                // skipped, and blink 0.96 gives offset -1 and a 12-pixel dot.
                int blinkLimit = size / 2 - (int)(3 * scale);
                int blinkOffset = (int)(m_BlinkValue * blinkLimit) - blinkLimit;
                rect.Inflate(blinkOffset, blinkOffset);
                if (rect.Width != 0.0F && rect.Height != 0.0F)
                {
                    graphics.FillEllipse(Brushes.Red, rect);
                }

                // Paint a spin
                rect = new Rectangle(0, 0, size, size);

                scaledUnit = (int)(2 * scale);
                rect.Inflate(-scaledUnit, -scaledUnit);

                using (var pen = new Pen(Color.FromArgb(40, 145, 245), 2 * scale))
                {
                    if (m_IsProgressStyleEnabled)
                    {
                        // Example: count 4, current 1 and value 0.5 give 0.375, a 135-degree arc
                        // from the top.
                        float sweep = (m_ProgressPartCurrent + m_Value) / m_ProgressPartCount;
                        graphics.DrawArc(pen, rect, -90.0F, 360.0F * sweep);
                    }
                    else
                    {
                        float start = 360.0F * m_Value;
                        graphics.DrawArc(pen, rect, start, 80.0F);
                    }
                }
            }

            m_Image = image;
            m_ImageSize = image.Size;
            OnImageUpdated(EventArgs.Empty);
        }

        private void OnImageUpdated(EventArgs args)
        {
            if (ImageUpdated != null)
            {
                ImageUpdated(this, args);
            }
        }

        private void AnimationTimer_Elapsed(object sender, ElapsedEventArgs args)
        {
            if (m_IsProgressStyleEnabled)
            {
                // Each tick closes a twentieth of the gap to 1, so the arc eases toward the end of
                // the current part without reaching it.
                m_Value += (1.0F - m_Value) / 20;
            }
            else
            {
                // Adding 0.02 per tick wraps every 50 ticks, about one turn per second at 20 ms.
                m_Value = (m_Value + 0.02F) % 1.0F;
            }

            // The blink cycle wraps every 25 ticks, about half a second.
            m_BlinkValue = (m_BlinkValue + 0.04F) % 1.0F;
            UpdateImage();
        }
    }
}
