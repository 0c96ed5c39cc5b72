/*
 * Immutable pair of a color and a label describing one sector of a heatmap legend. The constructor
 * rejects a null label.
 */
using System.Drawing;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Survey
{
    internal class LegendSectorParameters
    {
        #region Variables

        private readonly Color m_Color;
        private readonly string m_Text;

        #endregion

        #region Properties

        public Color Color
        {
            get
            {
                return m_Color;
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

        public LegendSectorParameters(Color color, string text)
        {
            if (text == null)
            {
                throw new ParameterException(nameof(text), text);
            }

            m_Color = color;
            m_Text = text;
        }

        /// <summary>
        /// Builds a debugging string of the form "Sector :: " followed by the label. Because the
        /// label is never null, the result always ends with the given text.
        /// </summary>
        public override string ToString()
        {
            return "Sector :: " + m_Text;
        }

        #endregion
    }
}
