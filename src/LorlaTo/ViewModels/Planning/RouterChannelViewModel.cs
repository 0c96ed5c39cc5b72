/*
 * A checkable channel number for selection lists: the value is fixed when constructed, and only
 * IsChecked can change afterwards, raising a notification when it does.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    public class RouterChannelViewModel : ViewModel
    {
        private readonly int m_Value;
        private bool m_IsChecked;

        public int Value => m_Value;

        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        /// <summary>
        /// Zero is accepted, and a negative value throws ParameterException.
        /// </summary>
        public RouterChannelViewModel(int value, bool isChecked = false)
        {
            if (value < 0)
            {
                throw new ParameterException("value", value);
            }
            m_Value = value;
            m_IsChecked = isChecked;
        }
    }
}
