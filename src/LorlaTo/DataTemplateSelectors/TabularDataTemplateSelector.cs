using LorlaTo.ViewModels.Inspector;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.DataTemplateSelectors
{
    /// <summary>
    /// Represents a data template selector for the empty and non-empty data in the Tabular inspector view
    /// </summary>
    public class TabularDataTemplateSelector : DataTemplateSelector
    {
        private DataTemplate m_SpinnerDataTemplate;
        private DataTemplate m_DefaultDataTemplate;

        /// <summary>
        /// Data template for the Spinner control
        /// </summary>
        public DataTemplate SpinnerDataTemplate
        {
            get { return m_SpinnerDataTemplate; }
            set { m_SpinnerDataTemplate = value; }
        }

        /// <summary>
        /// Data template for the AccessPointViewModel
        /// </summary>
        public DataTemplate DefaultDataTemplate
        {
            get { return m_DefaultDataTemplate; }
            set { m_DefaultDataTemplate = value; }
        }

        /// <summary>
        /// Returns a data template based on the type of the item given
        /// </summary>
        /// <param name="item">The inspector table element</param>
        /// <param name="container">Current container element</param>
        /// <returns>Returns a data template based on the type of the item given</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not an AccessPointViewModel, including null, gets the spinner, as
            // does an empty access point.
            if (item is not AccessPointViewModel accessPoint || accessPoint.IsEmpty)
                return m_SpinnerDataTemplate;

            return m_DefaultDataTemplate;
        }
    }
}
