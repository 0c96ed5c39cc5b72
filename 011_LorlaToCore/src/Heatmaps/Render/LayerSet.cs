using BaseFramework.Core.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace LorlaTo.Core.Heatmaps.Render
{
    /// <summary>
    /// Stack of coverage layers
    /// </summary>
    public sealed class LayerSet : IReadOnlyCollection<Layer>
    {
        /// <summary>
        /// Layers are kept in push order; Pop removes the most recently pushed.
        /// </summary>
        private readonly List<Layer> m_Layers;
        /// <summary>
        /// One-way flag: nothing sets it back to false.
        /// </summary>
        private bool m_IsFrozen;

        /// <summary>
        /// Layer count property
        /// </summary>
        public Int32 Count
        {
            get { return m_Layers.Count; }
        }

        /// <summary>
        /// Flag that indicates whether list is frozen
        /// </summary>
        public bool IsFrozen
        {
            get { return m_IsFrozen; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="capacity"/> is less than 0</exception>
        /// <param name="capacity">Initial capacity</param>
        public LayerSet(Int32 capacity = 20)
        {
            if (capacity < 0) throw new ParameterException(nameof(capacity), capacity);
            m_Layers = new List<Layer>(capacity);
            m_IsFrozen = false;
        }

        public IEnumerator<Layer> GetEnumerator()
        {
            return m_Layers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Layers.GetEnumerator();
        }

        /// <summary>
        /// Pushes a new coverage layer to LayerSet.
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="geometry"/> is null</exception>
        /// <exception cref="StateException">This LayerSet is frozen</exception>
        /// <param name="geometry">Layer geometry</param>
        /// <param name="color">Layer color</param>
        /// <param name="tag">Layer tag</param>
        public void PushLayerFrom(Geometry geometry, Color color, Object tag = null)
        {
            if (geometry == null) throw new ParameterException(nameof(geometry), geometry);
            // Checked after the null test, so a null geometry throws ParameterException even when
            // the set is frozen.
            if (m_IsFrozen) throw new StateException("Object is frozen.");

            // The caller's geometry is frozen in place, so it cannot be modified afterwards;
            // geometries that cannot freeze are stored as they are.
            if (!geometry.IsFrozen && geometry.CanFreeze) geometry.Freeze();

            m_Layers.Add(new Layer(geometry, color, tag));
        }

        /// <summary>
        /// Pops last layer.
        /// </summary>
        /// <exception cref="StateException">This LayerSet is frozen</exception>
        public void Pop()
        {
            if (m_IsFrozen) throw new StateException("Object is frozen.");

            // Popping an empty set does nothing instead of throwing.
            if (m_Layers.Count != 0) m_Layers.RemoveAt(m_Layers.Count - 1);
        }

        /// <summary>
        /// Freezes this LayerSet. Once frozen LayerSet cannot be unfrozen.
        /// </summary>
        public void Freeze()
        {
            // Freezing blocks only Push and Pop; the layers themselves are already immutable.
            m_IsFrozen = true;
        }

        public override string ToString()
        {
            return $"{nameof(LayerSet)}: {m_Layers.Count} layer(s) :: {nameof(IsFrozen)} = {m_IsFrozen}";
        }
    }
}
