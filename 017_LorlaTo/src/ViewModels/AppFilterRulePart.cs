/*
 * Represents one filter criterion: a named list of selectable options plus an enabled flag that
 * marks whether the criterion is in use. It listens to its Options collection and to each option's
 * IsEnabled, and on every change it recomputes Value and IsAnyOptionEnabled. Value is the
 * comma-joined names of the selected options, or the Filter_NoValue resource text when none is
 * selected. Turning the part off clears every selection before IsEnabled is raised. Equality
 * compares the name, the enabled flag and the set of selected options.
 */
namespace LorlaTo.ViewModels
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using BaseFramework.Core.Exceptions;
    using BaseFramework.ViewModels;

    #endregion

    public class AppFilterRulePart : ViewModel, IEquatable<AppFilterRulePart>
    {
        #region Fields

        private readonly string m_Name;
        private string m_Value;
        private bool m_IsEnabled;
        private readonly ObservableCollection<AppFilterRulePartOption> m_Options;
        /// <summary>
        /// Cached by UpdateProperties from GetValue; true when the joined names of the selected
        /// options are non-empty.
        /// </summary>
        private bool m_IsAnyOptionEnabled;

        #endregion

        #region Properties

        public string Name
        {
            get { return m_Name; }
        }

        public string Value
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
                    // Selections are cleared before IsEnabled is raised, so listeners of IsEnabled
                    // already see an emptied part.
                    if (!m_IsEnabled)
                    {
                        ResetOptions();
                    }
                    
                    RaisePropertyChangedEvent("IsEnabled");
                }
            }
        }

        public ObservableCollection<AppFilterRulePartOption> Options
        {
            get { return m_Options; }
        }

        public bool HasOptions
        {
            get { return 0 != m_Options.Count; }
        }

        public bool IsAnyOptionEnabled
        {
            get { return m_IsAnyOptionEnabled; }
        }

        #endregion

        #region Constructors

        public AppFilterRulePart(string name)
        {
            if (name == null)
            {
                throw new ParameterException("name", name);
            }

            m_Name = name;
            m_Value = LorlaTo.Resources.Strings.Doc.Filter_NoValue;
            m_IsEnabled = false;
            m_Options = new ObservableCollection<AppFilterRulePartOption>();
            m_IsAnyOptionEnabled = false;
            m_Options.CollectionChanged += Options_CollectionChanged;
        }

        #endregion

        #region ViewModel Overrides

        /// <summary>
        /// Two parts are equal when name and enabled flag match and their selected options match as
        /// sets in both directions; unselected options are ignored, so parts offering different
        /// lists can still be equal.
        /// </summary>
        public override bool Equals(object instance)
        {
            bool result;
            AppFilterRulePart part = instance as AppFilterRulePart;

            if (part != null)
            {
                result = m_Name.Equals(part.m_Name) && m_IsEnabled.Equals(part.m_IsEnabled);

                if (result)
                {
                    foreach (AppFilterRulePartOption option in m_Options)
                    {
                        if (option.IsEnabled)
                        {
                            result = false;
                            foreach (AppFilterRulePartOption option2 in part.m_Options)
                            {
                                if (option2.IsEnabled && option.Equals(option2))
                                {
                                    result = true;
                                    break;
                                }
                            }

                            if (!result)
                            {
                                break;
                            }
                        }
                    }
                }

                if (result)
                {
                    foreach (AppFilterRulePartOption option in part.m_Options)
                    {
                        if (option.IsEnabled)
                        {
                            result = false;
                            foreach (AppFilterRulePartOption option2 in m_Options)
                            {
                                if (option2.IsEnabled && option.Equals(option2))
                                {
                                    result = true;
                                    break;
                                }
                            }

                            if (!result)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        public bool Equals(AppFilterRulePart instance)
        {
            return Equals((object)instance);
        }

        /// <summary>
        /// Hashes the same fields that Equals compares, summing the selected options so their order
        /// does not matter.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash += 23 * m_Name.GetHashCode();
            hash += 23 * m_IsEnabled.GetHashCode();
            foreach (AppFilterRulePartOption option in m_Options)
            {
                if (option.IsEnabled)
                {
                    hash += 23 * option.GetHashCode();
                }
            }

            return hash;
        }

        public override string ToString()
        {
            return ("AppFilterRulePart: " + m_Name + " :: " + m_Value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Deselecting each option raises that option's IsEnabled change, so Value is recomputed
        /// once per option that changes.
        /// </summary>
        protected virtual void ResetOptions()
        {
            foreach (AppFilterRulePartOption option in m_Options)
            {
                option.IsEnabled = false;
            }
        }

        /// <summary>
        /// Value and IsAnyOptionEnabled come from a single GetValue call, so they always agree; a
        /// selection whose names join to an empty string counts as no selection.
        /// </summary>
        protected void UpdateProperties()
        {
            string str = GetValue();
            m_IsAnyOptionEnabled = str != string.Empty;
            m_Value = m_IsAnyOptionEnabled ? str : LorlaTo.Resources.Strings.Doc.Filter_NoValue;
            RaisePropertyChangedEvent("IsAnyOptionEnabled");
            RaisePropertyChangedEvent("Value");
        }

        /// <summary>
        /// Joins the selected option names in collection order with ", "; for example, selecting
        /// "a" and "n" gives "a, n".
        /// </summary>
        protected virtual string GetValue()
        {
            return string.Join(", ", m_Options.Where(o => o.IsEnabled).Select(o => o.Name));
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Moves the IsEnabled listener from removed options to added ones, skipping null entries.
        /// Value is then recomputed because a removed option may have been selected.
        /// </summary>
        private void Options_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
            {
                foreach (AppFilterRulePartOption option in args.OldItems)
                {
                    if (option != null)
                    {
                        option.PropertyChanged -= Option_PropertyChanged;
                    }
                }
            }

            if (args.NewItems != null)
            {
                foreach (AppFilterRulePartOption option in args.NewItems)
                {
                    if (option != null)
                    {
                        option.PropertyChanged += Option_PropertyChanged;
                    }
                }
            }

            RaisePropertyChangedEvent("HasOptions");
            UpdateProperties();
        }

        /// <summary>
        /// Only IsEnabled affects Value; other option property changes are ignored.
        /// </summary>
        private void Option_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppFilterRulePartOption)
            {
                if (args.PropertyName == "IsEnabled")
                {
                    UpdateProperties();
                }
            }
        }

        #endregion
    }
}
