/*
 * A checkable channel width for selection lists. The width is fixed when constructed and must not
 * be negative; IsChecked and IsEnabled can change later and each raises its notification only when
 * its value differs.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    public class RouterChannelWidthViewModel : ViewModel
    {
        private readonly int m_Value;
        private bool m_IsChecked;
        private bool m_IsEnabled;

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

        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
            set
            {
                if (m_IsEnabled != value)
                {
                    m_IsEnabled = value;
                    RaisePropertyChangedEvent("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Zero is accepted and a negative width throws ParameterException; a new item starts
        /// enabled, and unchecked unless isChecked is passed.
        /// </summary>
        public RouterChannelWidthViewModel(int value, bool isChecked = false)
        {
            if (value < 0)
            {
                throw new ParameterException("value", value);
            }
            m_Value = value;
            m_IsChecked = isChecked;
            m_IsEnabled = true;
        }
    }
}
