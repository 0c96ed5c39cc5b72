using System.Windows;
using System.Windows.Controls;

using LorlaTo.ViewModels;

namespace LorlaTo.Views.DataTemplateSelectors
{
    #region Documentation
    /// <summary>
    /// This Class is used to select data template dynamically depending on viewmodel state
    /// </summary>
    #endregion
    public class TabularDataTemplateSelector : DataTemplateSelector
    {
        #region Private Fields
        private DataTemplate m_SpinnerDataTemplate;
        private DataTemplate m_DefaultDataTemplate;
        #endregion

        #region Properties

        public DataTemplate SpinnerDataTemplate
        {
            get { return m_SpinnerDataTemplate; }
            set { m_SpinnerDataTemplate = value; }
        }

        public DataTemplate DefaultDataTemplate
        {
            get { return m_DefaultDataTemplate; }
            set { m_DefaultDataTemplate = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Any item that is not an AccessPointViewModel, and any access point whose IsEmpty is
        /// true, gets the spinner template. Only populated access points get the default template,
        /// and either template is null if never set.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Override DataTemplateSelector method
            AccessPointViewModel viewmodel = item as AccessPointViewModel;

            // Return data template depending on access point viewmodel state
            return (viewmodel == null || viewmodel.IsEmpty == true) ? m_SpinnerDataTemplate : m_DefaultDataTemplate;
        }
        #endregion
    }
}
