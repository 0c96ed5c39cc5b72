/*
 * Exposes the analytics opt-in from the injected IPrivacySettings and writes it straight through.
 * It echoes the settings object's IsAnalyticsEnabled notification as its own change event until
 * Dispose detaches the handler.
 */
using System;
using System.ComponentModel;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Configuration;

namespace LorlaTo.ViewModels
{
    public class PrefsPrivacyViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;
        private readonly IPrivacySettings m_Settings;

        public bool IsAnalyticsEnabled
        {
            get
            {
                return m_Settings.IsAnalyticsEnabled;
            }
            set
            {
                // No event is raised here; the handler echoes the settings object's notification.
                m_Settings.IsAnalyticsEnabled = value;
            }
        }

        /// <summary>
        /// A null settings object throws immediately because the property and the subscription
        /// dereference it.
        /// </summary>
        public PrefsPrivacyViewModel(IPrivacySettings settings)
        {
            if (settings == null)
            {
                throw new ParameterException(nameof(settings), settings);
            }

            m_IsDisposed = false;
            m_Settings = settings;

            m_Settings.PropertyChanged += Settings_PropertyChanged;
        }

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Settings.PropertyChanged -= Settings_PropertyChanged;
                m_IsDisposed = true;
            }
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only IsAnalyticsEnabled is forwarded; other names are ignored and the sender is not
            // checked.
            switch (args.PropertyName)
            {
                case "IsAnalyticsEnabled":
                    RaisePropertyChangedEvent("IsAnalyticsEnabled");
                    break;
            }
        }
    }
}
