using LorlaTo.ViewModels.Planning;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.DataTemplateSelectors
{
    /// <summary>
    /// Represents a data template that could be used to represent any report element
    /// </summary>
    public class ReportElementDataTemplateSelector : DataTemplateSelector
    {
        private DataTemplate m_RadioButtonElementDataTemplate;
        private DataTemplate m_CheckBoxElementDataTemplate;
        private DataTemplate m_SingleItemElementDataTemplate;
        /// <summary>
        /// Data template used to represent elements that are shown inside a RadioButton
        /// </summary>
        public DataTemplate RadioButtonElementDataTemplate
        {
            get { return m_RadioButtonElementDataTemplate; }
            set { m_RadioButtonElementDataTemplate = value; }
        }
        /// <summary>
        /// Data template used to represent elements that are shown inside a CheckBox
        /// </summary>
        public DataTemplate CheckBoxElementDataTemplate
        {
            get { return m_CheckBoxElementDataTemplate; }
            set { m_CheckBoxElementDataTemplate = value; }
        }
        /// <summary>
        /// Data template to represent elements that have no buttons
        /// </summary>
        public DataTemplate SingleItemElementDataTemplate
        {
            get { return m_SingleItemElementDataTemplate; }
            set { m_SingleItemElementDataTemplate = value; }
        }

        /// <summary>
        /// Returns a data template based on the kind of the report element given
        /// </summary>
        /// <param name="item">The report element</param>
        /// <param name="container">Current element</param>
        /// <returns>Returns a data template based on the kind of the report element given otherwise returns Base Data template</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Stays null for non-report items, so the base selector decides for them.
            DataTemplate template = null;

            if (item is PredictiveAdvancedReportTreeViewElement element)
            {
                // IsSingleItem is checked first, so a single item never gets the radio button
                // template even if Radiobutton is set.
                if (element.IsSingleItem)
                    template = SingleItemElementDataTemplate;
                else if (element.Radiobutton)
                    template = RadioButtonElementDataTemplate;
                else
                    template = CheckBoxElementDataTemplate;
            }
            // The base selector is also used when the chosen template property was never assigned.
            return template ?? base.SelectTemplate(item, container);
        }
    }
}
