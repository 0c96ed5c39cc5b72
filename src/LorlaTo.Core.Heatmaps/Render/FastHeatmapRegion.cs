/*
 * Immutable pair of a WPF geometry and a weight; neither is checked, so a null geometry or a NaN
 * weight is stored as given.
 */
using System;
using System.Windows.Media;

namespace LorlaTo.Core.Heatmaps.Render
{

    public class FastHeatmapRegion
    {

        #region Private Fields

        private readonly Geometry m_Geometry;
        private readonly Double m_Weight;

        #endregion

        #region Public Properties

        public Geometry Geometry => m_Geometry;

        public Double Weight => m_Weight;

        #endregion

        #region Constructors

        public FastHeatmapRegion(Geometry geometry, Double weight)
        {
            m_Geometry = geometry;
            m_Weight = weight;
        }

        #endregion

    }

}
