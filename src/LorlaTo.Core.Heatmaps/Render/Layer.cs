/*
 * Pairs a geometry with a solid-color brush and an optional tag to form one immutable layer.
 */
using System;
using System.Windows.Media;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render {

    public sealed class Layer {
        #region Fields
        private readonly Geometry m_Geometry;
        private readonly Brush m_Brush;
        private readonly Object m_Tag;
        #endregion

        #region Properties

        public Geometry Geometry => m_Geometry;

        public Brush Brush => m_Brush;

        public Object Tag => m_Tag;
        #endregion

        /// <summary>
        /// A null geometry is rejected. The geometry is stored as given, while the brush built from
        /// color is frozen at once.
        /// </summary>
        public Layer(Geometry geometry, Color color, Object tag = null) {
            #region Argument check

            if (geometry == null)
                throw new ParameterException(nameof(geometry), geometry);

            #endregion

            m_Geometry = geometry;
            m_Brush = new SolidColorBrush(color);
            m_Brush.Freeze();
            m_Tag = tag;
        }

        #region Overrides of Object
        /// <summary>
        /// Reports only whether the geometry is empty, not its shape, and shows a missing tag as
        /// "null".
        /// </summary>
        public override String ToString() {
            return (String)DebuggerDisplayHelper.GetDebugName(this)
                .AndNamed("Brush", m_Brush)
                .AndNamed("Geometry", m_Geometry.IsEmpty() ? "Empty" : "Not empty")
                .AndNamed("Tag", m_Tag ?? "null");
        }
        #endregion
    }
}
