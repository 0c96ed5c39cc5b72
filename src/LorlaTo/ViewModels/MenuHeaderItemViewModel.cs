/*
 * Represents a menu entry that can also hold child entries, such as nested items or separators, in
 * an observable list for the view to bind to. Each constructor passes its header, command and
 * check state on to MenuItemViewModel and starts with its own empty list.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels {
	#region Public & internal types
	public class MenuHeaderItemViewModel : MenuItemViewModel {

		#region Public & internal fields
		private readonly ObservableCollection<ViewModel> m_Items;
		#endregion

		#region Public & internal properties
		public ObservableCollection<ViewModel> Items {
			get { return m_Items; }
		}
		#endregion

		#region Constructor/destructor
		public MenuHeaderItemViewModel() {
			m_Items = new ObservableCollection<ViewModel>();
		}

		public MenuHeaderItemViewModel(string header, ICommand command, object parameter = null)
			: base(header, command, parameter) {
			m_Items = new ObservableCollection<ViewModel>();
		}

		public MenuHeaderItemViewModel(string header, bool checkable, bool state, ICommand command, object parameter = null)
			: base(header, checkable, state, command, parameter) {
			m_Items = new ObservableCollection<ViewModel>();
		}
		#endregion
	}
	#endregion
}
