/*
 * Holds the bindable state of one menu entry: header text, checkability, checked state, and a
 * command with its parameter. Each setter stores the value and raises a change only when it
 * differs. The constructors set every field directly without raising events.
 */
using System.Windows.Input;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    public class MenuItemViewModel : ViewModel
    {
        private string m_Header;
        private bool m_IsCheckable;
        private bool m_IsChecked;
        private ICommand m_Command;
        private object m_CommandParameter;

        public string Header
        {
            get { return m_Header; }
            set
            {
                if (m_Header != value)
                {
                    m_Header = value;
                    RaisePropertyChangedEvent("Header");
                }
            }
        }

        public bool IsCheckable
        {
            get { return m_IsCheckable; }
            set
            {
                if (m_IsCheckable != value)
                {
                    m_IsCheckable = value;
                    RaisePropertyChangedEvent("IsCheckable");
                }
            }
        }

        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        public ICommand Command
        {
            get { return m_Command; }
            set
            {
                // Commands and parameters compare by reference. A new but equal object, including
                // a freshly boxed value type for CommandParameter, still raises a change.
                if (m_Command != value)
                {
                    m_Command = value;
                    RaisePropertyChangedEvent("Command");
                }
            }
        }

        public object CommandParameter
        {
            get { return m_CommandParameter; }
            set
            {
                if (m_CommandParameter != value)
                {
                    m_CommandParameter = value;
                    RaisePropertyChangedEvent("CommandParameter");
                }
            }
        }

        /// <summary>
        /// Creates an empty item with no header, no command and unchecked state.
        /// </summary>
        public MenuItemViewModel()
        {
            m_Header = null;
            m_IsCheckable = false;
            m_IsChecked = false;
            m_Command = null;
            m_CommandParameter = null;
        }

        public MenuItemViewModel(string header, ICommand command, object parameter = null)
        {
            m_Header = header;
            m_IsCheckable = false;
            m_IsChecked = false;
            m_Command = command;
            m_CommandParameter = parameter;
        }

        /// <summary>
        /// Only this overload can create a checkable or pre-checked item; the others leave both
        /// flags false.
        /// </summary>
        public MenuItemViewModel(string header, bool checkable, bool state, ICommand command, object parameter = null)
        {
            m_Header = header;
            m_IsCheckable = checkable;
            m_IsChecked = state;
            m_Command = command;
            m_CommandParameter = parameter;
        }
    }
}
