/*
 * An immutable snapshot of the scale factors and DPI values handed to DpiChanged handlers. The
 * constructor copies all four values into readonly fields, and the properties only read them back.
 */
using System;

namespace LorlaTo
{
    public class DpiScaleChangedEventArgs : EventArgs
    {
        private readonly double m_ScaleX;

        private readonly double m_ScaleY;

        private readonly double m_PureDpiX;

        private readonly double m_PureDpiY;

        public double ScaleX => m_ScaleX;

        public double ScaleY => m_ScaleY;

        public double PureDpiX => m_PureDpiX;

        public double PureDpiY => m_PureDpiY;

        public DpiScaleChangedEventArgs(double scaleX, double scaleY, double pureDpiX, double pureDpiY)
        {
            m_ScaleX = scaleX;
            m_ScaleY = scaleY;
            m_PureDpiX = pureDpiX;
            m_PureDpiY = pureDpiY;
        }
    }
}
