/*
 * One selectable choice within a filter part. It has a fixed display name, an optional value and
 * description, and a notifying IsEnabled flag that the owning part listens to. Equality and
 * hashing include the selection state, so the same choice selected and unselected are not equal.
 */
namespace LorlaTo.ViewModels
{
    #region Using Directives

    using System;
    using BaseFramework.Core.Exceptions;
    using BaseFramework.ViewModels;

    #endregion

    public class AppFilterRulePartOption : ViewModel, IEquatable<AppFilterRulePartOption>
    {
        #region Fields

        private readonly string m_Name;
        private readonly string m_Description;
        private readonly object m_Value;
        private bool m_IsEnabled;

        #endregion

        #region Properties

        public string Name
        {
            get { return m_Name; }
        }

        public string Description
        {
            get { return m_Description; }
        }

        public object Value
        {
            get { return m_Value; }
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

        #endregion

        #region Constructors

        /// <summary>
        /// Name is required; value and description may be left null.
        /// </summary>
        public AppFilterRulePartOption(string name, object value = null, string description = null)
        {
            if (name == null)
            {
                throw new ParameterException("name", name);
            }

            m_Name = name;
            m_Description = description;
            m_Value = value;
            m_IsEnabled = false;
        }

        #endregion

        #region ViewModel Overrides

        public override bool Equals(object instance)
        {
            AppFilterRulePartOption option = instance as AppFilterRulePartOption;
            // Value is compared with the static object.Equals, which handles null on either side;
            // the Name comparison is ordinal and case-sensitive.
            return option != null
                   && m_Name.Equals(option.m_Name)
                   && Equals(m_Value, option.m_Value)
                   && m_IsEnabled.Equals(option.m_IsEnabled);
        }

        public bool Equals(AppFilterRulePartOption instance)
        {
            return Equals((object)instance);
        }

        public override int GetHashCode()
        {
            // Combines the same three fields that Equals uses, and a null value contributes zero.
            return 17 + 23 * m_Name.GetHashCode() + 23 * (m_Value != null ? m_Value.GetHashCode() : 0) + 23 * m_IsEnabled.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}: {1} :: {2}", "AppFilterRulePartOption", m_Name, m_IsEnabled);
        }

        #endregion
    }
}
