/*
 * Immutable description of one scan-point marker: its location, style and label. The constructor
 * rejects undefined styles and a null label, so both getters return valid values later.
 */
using System;
using System.Drawing;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Survey
{
    internal class ScanPointMarkerParameters
    {
        #region Variables

        private readonly Point m_Location;
        private readonly ScanPointMarkerStyle m_MarkerStyle;
        private readonly string m_Text;

        #endregion

        #region Properties

        public Point Location
        {
            get
            {
                return m_Location;
            }
        }

        public ScanPointMarkerStyle MarkerStyle
        {
            get
            {
                return m_MarkerStyle;
            }
        }

        public string Text
        {
            get
            {
                return m_Text;
            }
        }

        #endregion

        #region Init

        public ScanPointMarkerParameters(Point location, ScanPointMarkerStyle style, string text)
        {
            // Enum.IsDefined rejects ints cast to ScanPointMarkerStyle that match no declared
            // member. It checks before text, so when both are bad, the style error is reported
            // first.
            if (!Enum.IsDefined(typeof(ScanPointMarkerStyle), style))
            {
                throw new ParameterException(nameof(style), style);
            }

            if (text == null)
            {
                throw new ParameterException(nameof(text), text);
            }

            m_Location = location;
            m_MarkerStyle = style;
            m_Text = text;
        }

        #endregion
    }
}
