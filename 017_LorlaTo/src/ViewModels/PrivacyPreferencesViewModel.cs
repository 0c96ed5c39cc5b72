/*
 * Exposes the analytics setting of AppSettings.Default for binding and relays its changes from the
 * settings object. The subscription made in the constructor lasts until Dispose is called.
 */
using System;
using System.ComponentModel;

using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels {

    public class PrivacyPreferencesViewModel : ViewModel,
        IDisposable {

        private bool m_IsDisposed;

        /// <summary>
        /// The setter raises no event itself. Bindings update when AppSettings.Default reports the
        /// change and the handler repeats it.
        /// </summary>
        public bool IsAnalyticsEnabled {
            get { return AppSettings.Default.IsAnalyticsEnabled; }
            set { AppSettings.Default.IsAnalyticsEnabled = value; }
        }

        public PrivacyPreferencesViewModel() {

            m_IsDisposed = false;

            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        /// <summary>
        /// Removing the handler releases the reference the shared settings object holds to this
        /// instance. Later calls do nothing.
        /// </summary>
        public void Dispose() {
            if (!m_IsDisposed) {
                m_IsDisposed = true;

                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args) {
            if (sender is AppSettings) {
                switch (args.PropertyName) {
                    case "IsAnalyticsEnabled": {
                        RaisePropertyChangedEvent("IsAnalyticsEnabled");
                    }
                    break;
                }
            }
        }

    }

}
