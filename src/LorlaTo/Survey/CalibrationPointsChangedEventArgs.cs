/*
 * Carries a calibration change's begin and end points, fixed at construction; either point may be
 * null.
 */
using System;
using System.Drawing;

namespace LorlaTo.Survey
{
    public class CalibrationPointsChangedEventArgs : EventArgs
    {
        private readonly Point? m_Begin;
        private readonly Point? m_End;

        public Point? Begin { get { return m_Begin; } }
        public Point? End { get { return m_End; } }

        public CalibrationPointsChangedEventArgs(Point? begin, Point? end)
        {
            m_Begin = begin;
            m_End = end;
        }
    }
}
