/*
 * Immutable set of drawing inputs for one access-point marker: a point, a label and four display
 * flags, all fixed in the constructor and exposed through read-only getters. The only check is on
 * the label, which cannot be null.
 */
using System.Drawing;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Survey
{
    internal class AccessPointMarkerParameters
    {
        #region Variables

        private readonly Point m_Location;
        private readonly string m_Text;
        private readonly bool m_UseMarkerIcon;
        private readonly bool m_UseMarkerText;
        private readonly bool m_IsMarkerIgnored;
        private readonly bool m_IsMarkerHighlighted;

        #endregion

        #region Properties

        public Point Location
        {
            get
            {
                return m_Location;
            }
        }

        public string Text
        {
            get
            {
                return m_Text;
            }
        }

        public bool UseMarkerIcon
        {
            get
            {
                return m_UseMarkerIcon;
            }
        }

        public bool UseMarkerText
        {
            get
            {
                return m_UseMarkerText;
            }
        }

        public bool IsMarkerIgnored
        {
            get
            {
                return m_IsMarkerIgnored;
            }
        }

        public bool IsMarkerHighlighted
        {
            get
            {
                return m_IsMarkerHighlighted;
            }
        }

        #endregion

        #region Init

        /// <summary>
        /// Throws ParameterException when text is null, so Text can never return null later. An
        /// empty string is accepted. The Point and the four flags are stored exactly as passed,
        /// with no checks.
        /// </summary>
        public AccessPointMarkerParameters(Point location, string text, bool useIcon, bool useText, bool ignored, bool highlighted)
        {
            if (text == null)
            {
                throw new ParameterException(nameof(text), text);
            }

            m_Location = location;
            m_Text = text;
            m_UseMarkerIcon = useIcon;
            m_UseMarkerText = useText;
            m_IsMarkerIgnored = ignored;
            m_IsMarkerHighlighted = highlighted;
        }

        #endregion
    }
}
