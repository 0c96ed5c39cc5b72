/*
 * Pairs one Type with one Style so that XAML can declare a single mapping entry. Because Style is
 * the content property, the style can be written as the element's child.
 */
using System;
using System.Windows;

namespace LorlaTo.StyleSelectors
{
    [System.Windows.Markup.ContentProperty("Style")]
    public sealed class TypeStyle
    {
        private Type m_Type;
        private Style m_Style;

        public Type Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public Style Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        public TypeStyle()
        {
            m_Type = null;
            m_Style = null;
        }
    }
}
