using BaseFramework.Core.Exceptions;
using System;
using System.Windows.Media;

namespace LorlaTo.Core.Heatmaps.Render
{
    /// <summary>
    /// Coverage layer
    /// </summary>
    public sealed class Layer
    {
        /// <summary>
        /// Geometry is required; color and tag are optional.
        /// </summary>
        private readonly Geometry m_Geometry;
        private readonly Color m_Color;
        private readonly Object m_Tag;

        /// <summary>
        /// Layer geometry
        /// </summary>
        public Geometry Geometry
        {
            get { return m_Geometry; }
        }

        /// <summary>
        /// Layer color
        /// </summary>
        public Color Color
        {
            get { return m_Color; }
        }

        /// <summary>
        /// Layer tag
        /// </summary>
        public object Tag
        {
            get { return m_Tag; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="geometry"/> is null</exception>
        /// <param name="geometry">Layer geometry</param>
        /// <param name="color">Layer color</param>
        /// <param name="tag">Layer tag</param>
        public Layer(Geometry geometry, Color color, Object tag = null)
        {
            // Geometry must be non-null because ToString and drawing read it without checks.
            if (geometry == null) throw new ParameterException(nameof(geometry), geometry);

            m_Geometry = geometry;
            m_Color = color;
            m_Tag = tag;
        }

        public override string ToString()
        {
            // Tag falls back to the text "null" when absent.
            return $"{nameof(Layer)}: {nameof(Color)} = {m_Color} :: {nameof(Geometry)} = {(m_Geometry.IsEmpty() ? "Empty" : "Not empty")} :: {nameof(Tag)} = {m_Tag ?? "null"}";
        }
    }
}
