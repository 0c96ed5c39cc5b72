namespace LorlaTo.Core
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Provides a collection of colors that are automatically reused when the end is reached.
    /// </summary>
    public sealed class ColorCarousel
    {
        readonly List<Color> m_Colors;
        int m_Index;

        /// <summary>
        /// Constructs an element of type <see cref="ColorCarousel"/> with specific parameters.
        /// </summary>
        /// <param name="colors">Colors from which to add items.</param>
        /// <exception cref="ParameterException">The parameter is null or empty.</exception>
        public ColorCarousel(IEnumerable<Color> colors)
        {
            if (colors is null || !colors.Any())
            {
                throw new ParameterException(nameof(colors), colors);
            }

            // The colors are copied once, so later changes to the source sequence are not seen.
            m_Colors = new List<Color>(colors);
            m_Index = 0;
        }

        /// <summary>
        /// Gets the next color in the collection.
        /// </summary>
        /// <returns>Next color in the collection.</returns>
        public Color GetNext()
        {
            // The index always stays within the list, because it is reset to 0 as soon as it
            // reaches the count; with three colors the order is 0, 1, 2, 0.
            var result = m_Colors[m_Index++];

            if (m_Colors.Count <= m_Index)
            {
                m_Index = 0;
            }

            return result;
        }
    }
}
