using LorlaTo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.DataTemplateSelectors
{
    /// <summary>
    /// Represents a data template that could be used to represent any explorer element
    /// </summary>
    public class ExplorerElementDataTemplateSelector : DataTemplateSelector
    {
        private DataTemplate m_EmptyExplorerElementDataTemplate;
        private DataTemplate m_SampleOrFileExplorerElementDataTemplate;

        /// <summary>
        /// Data template used to represent Empty explorer element
        /// </summary>
        public DataTemplate EmptyExplorerElementDataTemplate
        {
            get { return m_EmptyExplorerElementDataTemplate; }
            set { m_EmptyExplorerElementDataTemplate = value; }
        }

        /// <summary>
        /// Data template to represent sample or file explorer element
        /// </summary>
        public DataTemplate SampleOrFileExplorerElementDataTemplate
        {
            get { return m_SampleOrFileExplorerElementDataTemplate; }
            set { m_SampleOrFileExplorerElementDataTemplate = value; }
        }

        /// <summary>
        /// Returns a data template based on the type of the explorer element given
        /// </summary>
        /// <param name="item">Explorer element</param>
        /// <param name="container">Current element</param>
        /// <returns>Returns a data template based on the type of the explorer element given, otherwise returns null</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only the element's IsEmpty flag picks the template; any other item type falls
            // through to null.
            if (item is ExplorerElementViewModel element)
                return element.IsEmpty ? m_EmptyExplorerElementDataTemplate : m_SampleOrFileExplorerElementDataTemplate;

            // A null result leaves WPF to fall back to its default presentation for the item.
            return null;
        }
    }
}
