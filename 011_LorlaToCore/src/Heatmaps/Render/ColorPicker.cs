using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render
{
    /// <summary>
    /// Base class for various coloring algorithms
    /// </summary>
    public class ColorPicker : IReadOnlyCollection<Color>
    {
        /// <summary>
        /// Always holds at least two colors, an invariant the gradient interpolation relies on.
        /// </summary>
        protected readonly ReadOnlyCollection<Color> m_Colors;

        /// <summary>
        /// Number of colors that are used by <see cref="ColorPicker"/>
        /// </summary>
        public Int32 Count
        {
            get { return m_Colors.Count; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="colors"/> is null or has less than 2 elements</exception>
        /// <param name="colors">List of colors to be used</param>
        public ColorPicker(params Color[] colors)
        {
            // Fewer than two colors is rejected because a gradient needs two endpoints to divide
            // into Count - 1 segments.
            if (colors == null || colors.Length < 2) throw new ParameterException(nameof(colors), colors);
            // Wraps the caller's array without copying, so later writes to that array show through
            // the picker.
            m_Colors = new ReadOnlyCollection<Color>(colors);
        }

        public IEnumerator<Color> GetEnumerator()
        {
            return m_Colors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Colors.GetEnumerator();
        }

        /// <summary>
        /// Gets color for specified index.
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="index"/> is less than 0 or greater or equal to <see cref="Count"/></exception>
        /// <param name="index">Color index</param>
        public Color GetColorForIndex(Int32 index)
        {
            if (index < 0 || m_Colors.Count <= index) throw new ParameterException(nameof(index), index);
            return m_Colors[index];
        }

        /// <summary>
        /// Gets color for specified index.
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="index"/> is less than 0 or greater or equal to <see cref="Count"/></exception>
        /// <param name="index">Color index</param>
        /// <param name="alpha">Alpha color component</param>
        public Color GetColorForIndex(Int32 index, Byte alpha)
        {
            if (index < 0 || m_Colors.Count <= index) throw new ParameterException(nameof(index), index);
            Color color = m_Colors[index];
            // Keeps the RGB of the stored color and replaces only its alpha.
            return Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        public override string ToString()
        {
            return $"{nameof(ColorPicker)}: {m_Colors.Count} color(s)";
        }
    }
}
