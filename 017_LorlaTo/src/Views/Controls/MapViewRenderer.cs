/*
 * Bundles the drawing context, default typeface and DPI scale used while drawing a map view, and
 * builds formatted text that matches that DPI. The values are set once in the constructor and
 * exposed read-only.
 */
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
    public class MapViewRenderer
    {
        private readonly DrawingContext m_Context;
        private readonly Typeface m_TypefaceDefault;
        private readonly DpiScale m_DpiScale;

        public DrawingContext Context
        {
            get { return m_Context; }
        }

        public Typeface TypefaceDefault
        {
            get { return m_TypefaceDefault; }
        }

        public DpiScale DpiScale
        {
            get { return m_DpiScale; }
        }

        public MapViewRenderer(DrawingContext context, Typeface typeface, DpiScale dpiScale)
        {
            if (context == null)
            {
                throw new ParameterException(nameof(context), context);
            }
            if (typeface == null)
            {
                throw new ParameterException(nameof(typeface), typeface);
            }
            m_Context = context;
            m_TypefaceDefault = typeface;
            m_DpiScale = dpiScale;
        }

        /// <summary>
        /// Rejects null text, typeface or brush and a size that is not positive, then builds
        /// left-to-right text in the current UI culture. Sizes under 14 use Ideal formatting and
        /// larger ones use Display. PixelsPerDip from the stored DPI scale sets the text's pixel
        /// density.
        /// </summary>
        public FormattedText GetFormattedText(string text, Typeface typeface, double emSize, Brush brush)
        {
            if (text == null)
            {
                throw new ParameterException(nameof(text), text);
            }
            if (typeface == null)
            {
                throw new ParameterException(nameof(typeface), typeface);
            }
            if (emSize <= 0)
            {
                throw new ParameterException(nameof(emSize), emSize);
            }
            if (brush == null)
            {
                throw new ParameterException(nameof(brush), brush);
            }
            return new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                typeface, emSize, brush, null, (emSize < 14) ? TextFormattingMode.Ideal : TextFormattingMode.Display,
                m_DpiScale.PixelsPerDip);
        }
    }
}
