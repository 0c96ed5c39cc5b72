/*
 * Holds the bindable state of one menu entry: its header text, whether it can be checked and is
 * checked, and the command it runs with its parameter. Each setter stores a new value and raises a
 * property change only when the value differs from the current one, so assigning the same value
 * again stays silent. The constructors set the fields directly and raise no change events.
 */
using System.Windows.Input;

using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels {

	#region Public & internal types
	public class MenuItemViewModel : ViewModel {

		#region Public & internal fields

		private string m_Header;
		private bool m_IsCheckable;
		private bool m_IsChecked;
		private ICommand m_Command;
		private object m_CommandParameter;
		#endregion

		#region Public & internal properties

		public string Header {
			get { return m_Header; }
			set {

				if (m_Header != value) {
					m_Header = value;
					RaisePropertyChangedEvent(nameof(Header));
				}
			}
		}

		public bool IsCheckable {
			get { return m_IsCheckable; }
			set {

				if (m_IsCheckable != value) {
					m_IsCheckable = value;
					RaisePropertyChangedEvent(nameof(IsCheckable));
				}
			}
		}

		public bool IsChecked {
			get { return m_IsChecked; }
			set {


				if (m_IsChecked != value) {
					m_IsChecked = value;
					RaisePropertyChangedEvent(nameof(IsChecked));
				}
			}
		}

		public ICommand Command {
			get { return m_Command; }
			set {

				if (m_Command != value) {
					m_Command = value;
					RaisePropertyChangedEvent(nameof(Command));
				}
			}
		}

		public object CommandParameter {
			get { return m_CommandParameter; }
			set {

				// Both sides are typed object, so this compares references. Two separately boxed
				// equal values, such as 5 and 5, count as different and still raise a change.
				if (m_CommandParameter != value) {
					m_CommandParameter = value;
					RaisePropertyChangedEvent(nameof(CommandParameter));
				}
			}
		}
		#endregion

		#region Constructor/destructor
		public MenuItemViewModel() {
			m_Header = null;
			m_IsCheckable = false;
			m_IsChecked = false;
			m_Command = null;
			m_CommandParameter = null;
		}

		public MenuItemViewModel(string header, ICommand command, object parameter = null) {
			m_Header = header;
			m_IsCheckable = false;
			m_IsChecked = false;
			m_Command = command;
			m_CommandParameter = parameter;
		}

		public MenuItemViewModel(string header, bool checkable, bool state, ICommand command, object parameter = null) {
			m_Header = header;
			m_IsCheckable = checkable;
			m_IsChecked = state;
			m_Command = command;
			m_CommandParameter = parameter;
		}
		#endregion
	}
	#endregion
}
