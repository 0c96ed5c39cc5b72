/*
 * Picks a style by the item's exact runtime type. It looks the type up in a list of TypeStyle
 * entries, which XAML fills as the selector's content.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace LorlaTo.StyleSelectors
{
    [ContentProperty("TypeStyles")]
    public class TypeStyleSelector : StyleSelector
    {
        private readonly ObservableCollection<TypeStyle> m_TypeStyles;

        public ObservableCollection<TypeStyle> TypeStyles
        {
            get { return m_TypeStyles; }
        }

        public TypeStyleSelector()
        {
            m_TypeStyles = new ObservableCollection<TypeStyle>();
        }

        /// <summary>
        /// Walks the entries in order, and the first entry whose Type equals item.GetType() wins.
        /// Subclasses do not match an entry declared for their base type. A null item, or no
        /// matching entry, yields null.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            Style style = null;

            if (item != null)
            {
                foreach (var typeStyle in TypeStyles)
                {
                    if (item.GetType() == typeStyle.Type)
                    {
                        style = typeStyle.Style;
                        break;
                    }
                }
            }

            return style;
        }
    }
}
