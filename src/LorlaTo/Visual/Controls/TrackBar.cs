using System;
using System.Windows.Forms;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Track bar that, besides ValueChanged on every step, tells by ValueFixed when the user has
    /// let the thumb go at a new value, so a setting is applied once rather than at each step.
    /// </summary>
    public class TrackBar : System.Windows.Forms.TrackBar
    {
        /// <summary>
        /// The value when the mouse button or key went down; compared on release.
        /// </summary>
        private int m_ValueOnPress;

        /// <summary>
        /// Whether a key is held down (KeyDown repeats while it is).
        /// </summary>
        private bool m_IsKeyDown;

        /// <summary>
        /// Raised after a mouse button or key is released, or the wheel turned, that changed Value.
        /// </summary>
        public event EventHandler ValueFixed;

        protected override void OnMouseDown(MouseEventArgs args)
        {
            m_ValueOnPress = Value;
            base.OnMouseDown(args);
        }

        protected override void OnMouseUp(MouseEventArgs args)
        {
            base.OnMouseUp(args);
            FixValue();
        }

        protected override void OnKeyDown(KeyEventArgs args)
        {
            // A held key repeats KeyDown: only the first press is the starting value.
            if (!m_IsKeyDown)
                m_ValueOnPress = Value;
            m_IsKeyDown = true;
            base.OnKeyDown(args);
        }
        protected override void OnKeyUp(KeyEventArgs args)
        {
            m_IsKeyDown = false;
            base.OnKeyUp(args);
            FixValue();
        }

        protected override void OnMouseWheel(MouseEventArgs args)
        {
            m_ValueOnPress = Value;
            base.OnMouseWheel(args);
            FixValue();
        }

        protected virtual void OnValueFixed(EventArgs args)
        {
            ValueFixed?.Invoke(this, args);
        }

        private void FixValue()
        {
            if (Value != m_ValueOnPress)
            {
                m_ValueOnPress = Value;
                OnValueFixed(EventArgs.Empty);
            }
        }
    }
}
