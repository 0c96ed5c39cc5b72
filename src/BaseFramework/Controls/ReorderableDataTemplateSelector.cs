using System.Windows;
using System.Windows.Controls;

namespace BaseFramework.Controls
{
    /// <summary>
    /// Chooses the item template of a ReorderableListBox: none for the ending item, else the
    /// template or selector it wraps.
    /// </summary>
    public class ReorderableDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate m_Template;
        private readonly DataTemplateSelector m_Selector;

        public ReorderableDataTemplateSelector()
        {
        }

        public ReorderableDataTemplateSelector(DataTemplate template)
        {
            m_Template = template;
        }

        public ReorderableDataTemplateSelector(DataTemplateSelector selector)
        {
            m_Selector = selector;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ReorderableItemCollection.EndingItem)
                return null;

            return m_Template ?? m_Selector?.SelectTemplate(item, container) ?? base.SelectTemplate(item, container);
        }
    }
}
