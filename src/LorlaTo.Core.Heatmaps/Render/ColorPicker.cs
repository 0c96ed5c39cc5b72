/*
 * Holds a fixed palette of at least two colors and returns them by position, either as stored or
 * with a replaced alpha channel. The constructor wraps the caller's array in a read-only
 * collection without copying it, and Count, enumeration and both lookups read through that
 * wrapper. GradientColorPicker reads the same field to blend between neighbouring entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render
{
    public class ColorPicker : IReadOnlyCollection<Color>
    {

        #region Protected Fields

        /// <summary>
        /// Visible to subclasses; the constructor ensures it holds at least two colors, which
        /// GradientColorPicker relies on when it divides by Count - 1.
        /// </summary>
        protected readonly ReadOnlyCollection<Color> m_Colors;

        #endregion

        #region Public Properties

        public Int32 Count => m_Colors.Count;

        #endregion

        #region Constructors

        public ColorPicker(params Color[] colors)
        {
            // A null array, an empty array or a single color throws ParameterException.
            if (colors == null || colors.Length < 2)
                throw new ParameterException(nameof(colors), colors);

            m_Colors = new ReadOnlyCollection<Color>(colors);
        }

        #endregion

        #region Public Members

        public IEnumerator<Color> GetEnumerator() => m_Colors.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => m_Colors.GetEnumerator();

        public Color GetColorForIndex(Int32 index)
        {
            if (index < 0 || m_Colors.Count <= index)
                throw new ParameterException(nameof(index), index);

            return m_Colors[index];
        }

        /// <summary>
        /// Keeps the stored R, G and B and replaces only alpha; for example, opaque red at index 0
        /// with alpha 128 gives half-transparent red.
        /// </summary>
        public Color GetColorForIndex(Int32 index, Byte alpha)
        {
            if (index < 0 || m_Colors.Count <= index)
                throw new ParameterException(nameof(index), index);

            var color = m_Colors[index];

            return Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        public override String ToString() => DebuggerDisplayHelper.GetDebugName(this).And(String.Format("{0} color(s)", m_Colors.Count));

        #endregion

    }

}
