/*
 * Chooses the explorer item template from the element's state. Placeholder project elements get
 * the empty template, every other project element (sample or file) gets the sample-or-file
 * template, and anything that is not a PredictiveExplorerProjectElement gets null. Both templates
 * are assigned from outside through the two properties.
 */
using System.Windows;
using System.Windows.Controls;

using LorlaTo.ViewModels;

namespace LorlaTo.Views.DataTemplateSelectors
{
    public class PredictiveExplorerElementDataTemplateSelector : DataTemplateSelector
    {
        #region --- Private fields ---

        private DataTemplate m_EmptyExplorerElementDataTemplate;
        private DataTemplate m_SampleOrFileExplorerElementDataTemplate;

        #endregion --- Private fields ---

        #region --- Public properties ---

        public DataTemplate EmptyExplorerElementDataTemplate
        {
            get
            {
                return m_EmptyExplorerElementDataTemplate;
            }
            set
            {
                m_EmptyExplorerElementDataTemplate = value;
            }
        }

        public DataTemplate SampleOrFileExplorerElementDataTemplate
        {
            get
            {
                return m_SampleOrFileExplorerElementDataTemplate;
            }
            set
            {
                m_SampleOrFileExplorerElementDataTemplate = value;
            }
        }

        #endregion --- Public properties ---

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            PredictiveExplorerProjectElement element = item as PredictiveExplorerProjectElement;

            // Only IsEmpty decides here, so sample projects share the template used for file
            // projects.
            return (element != null) ?
                (element.IsEmpty ? m_EmptyExplorerElementDataTemplate : m_SampleOrFileExplorerElementDataTemplate) :
                null;
        }
    }
}
