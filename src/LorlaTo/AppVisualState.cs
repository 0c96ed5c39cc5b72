/*
 * Holds one shared set of display scale factors and DPI values, starting at scale 1.0 and 96 DPI.
 * When UpdateMetrics receives changed DPI, it stores the new values and raises DpiChanged with a
 * DpiScaleChangedEventArgs snapshot.
 */
using System;

namespace LorlaTo
{
    public class AppVisualState
    {
        private double m_ScaleX;

        private double m_ScaleY;

        private double m_PureDpiX;

        private double m_PureDpiY;

        public event EventHandler<DpiScaleChangedEventArgs> DpiChanged;

        public double ScaleX => m_ScaleX;

        public double ScaleY => m_ScaleY;

        public double PureDpiX => m_PureDpiX;

        public double PureDpiY => m_PureDpiY;

        public static AppVisualState Default { get; } = new AppVisualState();

        private AppVisualState()
        {
            m_ScaleX = 1.0;
            m_ScaleY = 1.0;
            m_PureDpiX = 96.0;
            m_PureDpiY = 96.0;
        }

        public void UpdateMetrics(double scaleX, double scaleY, double pureDpiX, double pureDpiY)
        {
            // Only a DPI change above 0.01 on either axis updates anything, so new scale values
            // with unchanged DPI are ignored. For example, going from 96 to 96.005 changes
            // nothing.
            if (0.01 < Math.Abs(m_PureDpiX - pureDpiX) || 0.01 < Math.Abs(m_PureDpiY - pureDpiY))
            {
                m_ScaleX = scaleX;
                m_ScaleY = scaleY;
                m_PureDpiX = pureDpiX;
                m_PureDpiY = pureDpiY;
                OnMetricsUpdated(new DpiScaleChangedEventArgs(m_ScaleX, m_ScaleY, m_PureDpiX, m_PureDpiY));
            }
        }

        private void OnMetricsUpdated(DpiScaleChangedEventArgs args)
        {
            // The local copy keeps a handler removed after the null check from causing a null
            // invocation.
            EventHandler<DpiScaleChangedEventArgs> dpiChanged = DpiChanged;
            dpiChanged?.Invoke(this, args);
        }
    }
}
