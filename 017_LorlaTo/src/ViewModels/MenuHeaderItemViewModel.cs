using System.Collections.ObjectModel;
using System.Windows.Input;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Represents menu header viewmodel.
    /// </summary>
    public class MenuHeaderItemViewModel : MenuItemViewModel
    {
        /// <summary>
        /// Child entries of the header; typed as ViewModel so mixed entry types can be held.
        /// </summary>
        private readonly ObservableCollection<ViewModel> m_Items;

        /// <summary>
        /// Gets items of the menu header.
        /// </summary>
        public ObservableCollection<ViewModel> Items
        {
            get
            {
                return m_Items;
            }
        }

        /// <summary>
        /// Initializes a new instance of MenuHeaderItemViewModel class.
        /// </summary>
        public MenuHeaderItemViewModel()
        {
            // Every constructor creates the collection, so Items is never null.
            m_Items = new ObservableCollection<ViewModel>();
        }

        /// <summary>
        /// Initializes a new instance of MenuHeaderItemViewModel class.
        /// </summary>
        /// <param name="header">Item's header text.</param>
        /// <param name="command">Item's command.</param>
        /// <param name="parameter">Item's parameter.</param>
        public MenuHeaderItemViewModel(string header, ICommand command, object parameter = null) : base(header, command, parameter)
        {
            m_Items = new ObservableCollection<ViewModel>();
        }

        /// <summary>
        /// Initializes a new instance of MenuHeaderItemViewModel class.
        /// </summary>
        /// <param name="header">Item's header text.</param>
        /// <param name="checkable">Item's checkable mode.</param>
        /// <param name="state">Item's checked state.</param>
        /// <param name="command">Item's command.</param>
        /// <param name="parameter">Item's parameter.</param>
        public MenuHeaderItemViewModel(string header, bool checkable, bool state, ICommand command, object parameter = null) : base(header, checkable, state, command, parameter)
        {
            m_Items = new ObservableCollection<ViewModel>();
        }
    }
}
