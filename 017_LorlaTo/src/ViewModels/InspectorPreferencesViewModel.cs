/*
 * Exposes three inspector interval settings stored on AppSettings.Default for data binding, each
 * paired with a read-only label from the matching utils class. The view model keeps no copy of the
 * values: getters read the settings and setters write them. Notifications reach bindings only when
 * AppSettings.Default raises PropertyChanged, and the handler relays each such change as both the
 * value name and its label name. The subscription made in the constructor lasts until Dispose is
 * called.
 */
using System;
using System.ComponentModel;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

using JetBrains.Annotations;

namespace LorlaTo.ViewModels {

    public class InspectorPreferencesViewModel : ViewModel,
        IDisposable {

        /// <summary>
        /// Guards Dispose so the handler is removed only once.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Enum.IsDefined rejects cast integers that are not declared members before they reach the
        /// shared settings. The setter raises no event itself and relies on the settings relay.
        /// </summary>
        public InspectorPeriodicScanIntervalType InspectorPeriodicScanIntervalTypeCurrent {
            get {
                return AppSettings.Default.InspectorPeriodicScanIntervalTypeCurrent;
            }
            set {
                if (!Enum.IsDefined(typeof(InspectorPeriodicScanIntervalType), value)) {
                    throw new PropertyAssignmentException(value, "InspectorPeriodicScanIntervalTypeCurrent");
                }
                AppSettings.Default.InspectorPeriodicScanIntervalTypeCurrent = value;
            }
        }

        /// <summary>
        /// Recomputed on every read, so it needs no cache to follow the setting. Bindings refresh
        /// it only because the handler raises this name alongside the value.
        /// </summary>
        [NotNull]
        public string InspectorPeriodicScanIntervalTypeCurrentName {
            get { return InspectorPeriodicScanIntervalTypeUtils.Format(AppSettings.Default.InspectorPeriodicScanIntervalTypeCurrent); }
        }

        public InspectorAccessPointRemovingIntervalType InspectorAccessPointRemovingIntervalTypeCurrent {
            get {
                return AppSettings.Default.InspectorAccessPointRemovingIntervalTypeCurrent;
            }
            set {
                if (!Enum.IsDefined(typeof(InspectorAccessPointRemovingIntervalType), value)) {
                    throw new PropertyAssignmentException(value, "InspectorAccessPointRemovingIntervalTypeCurrent");
                }
                AppSettings.Default.InspectorAccessPointRemovingIntervalTypeCurrent = value;
            }
        }

        [NotNull]
        public string InspectorAccessPointRemovingIntervalTypeCurrentName {
            get { return InspectorAccessPointRemovingIntervalTypeUtils.Format(AppSettings.Default.InspectorAccessPointRemovingIntervalTypeCurrent); }
        }

        public InspectorRecordRemovingIntervalType InspectorRecordRemovingIntervalTypeCurrent {
            get {
                return AppSettings.Default.InspectorRecordRemovingIntervalTypeCurrent;
            }
            set {
                if (!Enum.IsDefined(typeof(InspectorRecordRemovingIntervalType), value)) {
                    throw new PropertyAssignmentException(value, "InspectorRecordRemovingIntervalTypeCurrent");
                }
                AppSettings.Default.InspectorRecordRemovingIntervalTypeCurrent = value;
            }
        }

        [NotNull]
        public string InspectorRecordRemovingIntervalTypeCurrentName {
            get { return InspectorRecordRemovingIntervalTypeUtils.Format(AppSettings.Default.InspectorRecordRemovingIntervalTypeCurrent); }
        }

        /// <summary>
        /// Subscribing gives the shared settings object a reference to this instance. Until Dispose
        /// runs, the view model stays reachable and keeps receiving setting changes.
        /// </summary>
        public InspectorPreferencesViewModel() {

            m_IsDisposed = false;

            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        /// <summary>
        /// After the first call, later calls do nothing, because m_IsDisposed is set before the
        /// handler is removed.
        /// </summary>
        public void Dispose() {
            if (!m_IsDisposed) {
                m_IsDisposed = true;

                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
            }
        }

        /// <summary>
        /// Changes made anywhere, not only through this view model, arrive here. Each known setting
        /// name raises the property and its Name companion, because the label depends on the value.
        /// Events from other senders or other setting names are ignored.
        /// </summary>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args) {
            if (sender is AppSettings) {
                switch (args.PropertyName) {
                    case "InspectorPeriodicScanIntervalTypeCurrent": {
                        RaisePropertyChangedEvent("InspectorPeriodicScanIntervalTypeCurrent");
                        RaisePropertyChangedEvent("InspectorPeriodicScanIntervalTypeCurrentName");
                    } break;
                    case "InspectorAccessPointRemovingIntervalTypeCurrent": {
                        RaisePropertyChangedEvent("InspectorAccessPointRemovingIntervalTypeCurrent");
                        RaisePropertyChangedEvent("InspectorAccessPointRemovingIntervalTypeCurrentName");
                    } break;
                    case "InspectorRecordRemovingIntervalTypeCurrent": {
                        RaisePropertyChangedEvent("InspectorRecordRemovingIntervalTypeCurrent");
                        RaisePropertyChangedEvent("InspectorRecordRemovingIntervalTypeCurrentName");
                    } break;
                }
            }
        }

    }

}
