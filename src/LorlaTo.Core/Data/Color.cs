/*
 * Holds one colour as four 8-bit channels in alpha, red, green, blue order, with value equality
 * over all four channels and a "#AARRGGBB" hex text form. The Create overloads are shortcuts over
 * the constructor: one fills alpha with 255, and one swaps the alpha of an existing colour. The ==
 * and != operators go through Equals, so all comparisons share the same channel-by-channel rule.
 */
using System;
using BaseFramework;

namespace LorlaTo.Core.Data
{
    public struct Color : IEquatable<Color>
    {
        private byte m_Alpha;
        private byte m_Red;
        private byte m_Green;
        private byte m_Blue;

        /// <summary>
        /// Never assigned, so it holds the zero-initialised struct: every channel is 0 and ToString
        /// gives "#00000000".
        /// </summary>
        public static readonly Color Default;

        public byte Alpha { get => m_Alpha; set => m_Alpha = value; }
        public byte Red { get => m_Red; set => m_Red = value; }
        public byte Green { get => m_Green; set => m_Green = value; }
        public byte Blue { get => m_Blue; set => m_Blue = value; }

        public Color(byte alpha, byte red, byte green, byte blue)
        {
            m_Alpha = alpha;
            m_Red = red;
            m_Green = green;
            m_Blue = blue;
        }

        public void Deconstruct(out byte alpha, out byte red, out byte green, out byte blue)
        {
            alpha = m_Alpha;
            red = m_Red;
            green = m_Green;
            blue = m_Blue;
        }

        /// <summary>
        /// Any object that is not a boxed Color, null included, compares unequal. A boxed Color is
        /// unboxed and passed to the channel-wise overload.
        /// </summary>
        public override bool Equals(object instance)
        {
            if (instance is Color)
                return Equals((Color)instance);

            return false;
        }

        public bool Equals(Color instance)
        {
            return m_Alpha.Equals(instance.m_Alpha) &&
                   m_Red.Equals(instance.m_Red) &&
                   m_Green.Equals(instance.m_Green) &&
                   m_Blue.Equals(instance.m_Blue);
        }

        public override int GetHashCode()
        {
            return Hashing.Calc(m_Alpha, m_Red, m_Green, m_Blue);
        }

        /// <summary>
        /// Each channel is written as two upper-case hex digits in A, R, G, B order. For example,
        /// Create(10, 20, 30) gives alpha 255 and prints "#FF0A141E".
        /// </summary>
        public override string ToString()
        {
            return $"#{m_Alpha:X2}{m_Red:X2}{m_Green:X2}{m_Blue:X2}";
        }

        public static Color Create(byte alpha, byte red, byte green, byte blue)
        {
            return new Color(alpha, red, green, blue);
        }

        /// <summary>
        /// Fully opaque variant: alpha is fixed at 255.
        /// </summary>
        public static Color Create(byte red, byte green, byte blue)
        {
            return new Color(255, red, green, blue);
        }

        /// <summary>
        /// Keeps red, green and blue from the given colour and replaces only its alpha.
        /// </summary>
        public static Color Create(byte alpha, Color color)
        {
            return new Color(alpha, color.m_Red, color.m_Green, color.m_Blue);
        }

        public static Boolean operator ==(Color origin, Color target)
        {
            return origin.Equals(target);
        }

        public static Boolean operator !=(Color origin, Color target)
        {
            return !origin.Equals(target);
        }
    }
}
