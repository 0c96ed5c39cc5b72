/*
 * Hands out colours from a fixed list in round-robin order, wrapping back to the first after the
 * last.
 */
namespace LorlaTo.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using BaseFramework;
    using BaseFramework.Exceptions;

    public sealed class ColorCarousel
    {
        #region Fields

        private readonly List<Color> m_Colors;

        private int m_Index;

        #endregion

        #region Constructor

        public ColorCarousel(IEnumerable<Color> colors)
        {
            if (colors == null || !colors.Any())
            {
                throw new ParameterException("colors", colors);
            }
            // The list is a copy, so later changes to the caller's sequence have no effect; an
            // empty sequence is rejected, so indexing never goes out of range.
            this.m_Colors = new List<Color>(colors);
            this.m_Index = 0;
        }

        #endregion

        #region Methods

        public Color GetNext()
        {
            var c = this.m_Colors[this.m_Index++];
            // With three colours: index 2 returns the third colour, the index becomes 3, which is
            // not below Count, so it resets to 0.
            if (this.m_Colors.Count <= this.m_Index)
            {
                this.m_Index = 0;
            }
            return c;
        }

        #endregion
    }
}
