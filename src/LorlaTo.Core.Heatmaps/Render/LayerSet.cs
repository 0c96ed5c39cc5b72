/*
 * Collects Layers in push order, like a stack that can be trimmed from the top until Freeze makes
 * it read-only. PushLayerFrom freezes each geometry where WPF allows it, then wraps it with its
 * color and tag. Enumeration is allowed in any state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render {

    public sealed class LayerSet : IReadOnlyCollection<Layer> {
        #region Fields
        
        private readonly List<Layer> m_Layers;
        private Boolean m_IsFrozen;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the number of layers in the set. 
        /// </summary>
        /// <value>The number of layers.</value>
        public Int32 Count => m_Layers.Count;

        public Boolean IsFrozen => m_IsFrozen;
        #endregion

        public LayerSet(Int32 capacity = 20) {
            if (capacity < 0)
                throw new ParameterException(nameof(capacity), capacity);

            // capacity only presizes the list; pushing more layers than that still works.
            m_Layers = new List<Layer>(capacity);
            m_IsFrozen = false;
        }

        #region Implementation of 'IEnumerable<Layer>' interface
        public IEnumerator<Layer> GetEnumerator() {
            return m_Layers.GetEnumerator();
        }
        #endregion

        #region Implementation of 'IEnumerable' interface
        IEnumerator IEnumerable.GetEnumerator() => m_Layers.GetEnumerator();
        #endregion

        /// <summary>
        /// Freezes the geometry in place when it can be frozen, before wrapping it; a geometry that
        /// cannot be frozen is stored unfrozen. Null geometry or a frozen set throws.
        /// </summary>
        public void PushLayerFrom(Geometry geometry, Color color, Object tag = null) {
            #region Argument check
            if (geometry == null)
                throw new ParameterException(nameof(geometry), geometry);
            if (m_IsFrozen)
                throw new StateException("Object is frozen.");

            #endregion

            if (!geometry.IsFrozen && geometry.CanFreeze)
                geometry.Freeze();
            m_Layers.Add(new Layer(geometry, color, tag));
        }

        /// <summary>
        /// Removes the most recently pushed layer and does nothing on an empty set, but throws once
        /// the set is frozen.
        /// </summary>
        public void Pop() {
            if (m_IsFrozen)
                throw new StateException("Object is frozen.");

            if (m_Layers.Count != 0)
                m_Layers.RemoveAt(m_Layers.Count - 1);
        }

        /// <summary>
        /// One-way: no member clears m_IsFrozen, and after this call PushLayerFrom and Pop both
        /// throw.
        /// </summary>
        public void Freeze() {
            m_IsFrozen = true;
        }

        #region Overrides of Object
        public override String ToString() {
            return (String)DebuggerDisplayHelper.GetDebugName(this)
                .And(String.Format("{0} layer(s)", m_Layers.Count))
                .AndNamed("IsFrozen", m_IsFrozen);
        }
        #endregion
    }
}
