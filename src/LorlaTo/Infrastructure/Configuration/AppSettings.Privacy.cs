using BaseFramework.Exceptions;
using LorlaTo.Configuration;
using System;
using System.ComponentModel;

namespace LorlaTo.Infrastructure.Configuration
{
    /// <summary>
    /// Class that provides privacy settings
    /// </summary>
    public sealed class PrivacySettings : IPrivacySettings
    {
        /// <summary>
        /// The getter and setter are stored instead of an AppSettings reference, so the analytics
        /// flag can be backed by any INotifyPropertyChanged source.
        /// </summary>
        private readonly INotifyPropertyChanged m_Source;
        private readonly Func<bool> m_GetIsAnalyticsEnabled;
        private readonly Action<bool> m_SetIsAnalyticsEnabled;

        #region Members

        /// <summary>
        /// Occurs when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged
        {
            // Subscriptions are forwarded to the source, so the events carry the source's property
            // names.
            add { m_Source.PropertyChanged += value; }
            remove { m_Source.PropertyChanged -= value; }
        }

        /// <summary>
        /// Gets or sets whether the analytics is enabled
        /// </summary>
        public bool IsAnalyticsEnabled
        {
            // The flag is read through the delegate on every access and never cached.
            get { return m_GetIsAnalyticsEnabled.Invoke(); }
            set { m_SetIsAnalyticsEnabled.Invoke(value); }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructs an instance of the <see cref="PrivacySettings"/> class
        /// </summary>
        /// <param name="settings">The instance of the <see cref="AppSettings"/> class</param>
        public PrivacySettings(AppSettings settings)
            : this(settings,
                () => settings.IsAnalyticsEnabled,
                value => settings.IsAnalyticsEnabled = value)
        {
        }

        /// <summary>
        /// Constructs an instance of the <see cref="PrivacySettings"/> class
        /// </summary>
        /// <param name="source">The instance of the <see cref="INotifyPropertyChanged"/> interface</param>
        /// <param name="getIsAnalyticsEnabled">Function that returns a value of the <see cref="bool"/> value</param>
        /// <param name="setIsAnalyticsEnabled">Action that sets a value of the <see cref="bool"/> value</param>
        public PrivacySettings(INotifyPropertyChanged source, Func<bool> getIsAnalyticsEnabled,
            Action<bool> setIsAnalyticsEnabled)
        {
            // A null source or delegate fails here at construction instead of on first use.
            if (source == null)
                throw new ParameterException(nameof(source), source);
            if (getIsAnalyticsEnabled == null)
                throw new ParameterException(nameof(getIsAnalyticsEnabled), getIsAnalyticsEnabled);
            if (setIsAnalyticsEnabled == null)
                throw new ParameterException(nameof(setIsAnalyticsEnabled), setIsAnalyticsEnabled);

            this.m_Source = source;
            this.m_GetIsAnalyticsEnabled = getIsAnalyticsEnabled;
            this.m_SetIsAnalyticsEnabled = setIsAnalyticsEnabled;
        }

        #endregion
    }
}
