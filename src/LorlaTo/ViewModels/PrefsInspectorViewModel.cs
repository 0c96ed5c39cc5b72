/*
 * Exposes three inspector interval choices: a periodic scan interval, an access point removing
 * interval and a record removing interval. Each is an enum property plus a formatted Name string,
 * and all are read from and written to the injected IInspectorIntervalSettings. Setters validate
 * and write straight through without raising events. The handler turns the settings object's
 * PropertyChanged notification into change events for both the enum and its Name. Dispose detaches
 * that handler, which the settings object otherwise keeps referenced.
 */
using System;
using System.ComponentModel;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Configuration;

namespace LorlaTo.ViewModels
{
    public class PrefsInspectorViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Keeps Dispose from unsubscribing more than once.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Injected and never replaced, so all three properties share one source of truth.
        /// </summary>
        private readonly IInspectorIntervalSettings m_Settings;

        public InspectorPeriodicScanIntervalType InspectorPeriodicScanIntervalTypeCurrent
        {
            get
            {
                return m_Settings.InspectorPeriodicScanIntervalTypeCurrent;
            }
            set
            {
                // Undefined enum values, such as an integer cast outside the enum, throw before
                // the settings are touched.
                if (!Enum.IsDefined(typeof(InspectorPeriodicScanIntervalType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(InspectorPeriodicScanIntervalTypeCurrent));
                }
                m_Settings.InspectorPeriodicScanIntervalTypeCurrent = value;
            }
        }

        /// <summary>
        /// Read-only and derived from the enum, so bindings see it change only when the handler
        /// announces the enum's change.
        /// </summary>
        public string InspectorPeriodicScanIntervalTypeCurrentName
        {
            get
            {
                return InspectorPeriodicScanIntervalTypeUtils.Format(m_Settings.InspectorPeriodicScanIntervalTypeCurrent);
            }
        }

        public InspectorAccessPointRemovingIntervalType InspectorAccessPointRemovingIntervalTypeCurrent
        {
            get
            {
                return m_Settings.InspectorAccessPointRemovingIntervalTypeCurrent;
            }
            set
            {
                // Same validation as above, applied to the access point removing interval.
                if (!Enum.IsDefined(typeof(InspectorAccessPointRemovingIntervalType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(InspectorAccessPointRemovingIntervalTypeCurrent));
                }
                m_Settings.InspectorAccessPointRemovingIntervalTypeCurrent = value;
            }
        }

        public string InspectorAccessPointRemovingIntervalTypeCurrentName
        {
            get
            {
                return InspectorAccessPointRemovingIntervalTypeUtils.Format(m_Settings.InspectorAccessPointRemovingIntervalTypeCurrent);
            }
        }

        public InspectorRecordRemovingIntervalType InspectorRecordRemovingIntervalTypeCurrent
        {
            get
            {
                return m_Settings.InspectorRecordRemovingIntervalTypeCurrent;
            }
            set
            {
                // Same validation again, for the record removing interval.
                if (!Enum.IsDefined(typeof(InspectorRecordRemovingIntervalType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(InspectorRecordRemovingIntervalTypeCurrent));
                }
                m_Settings.InspectorRecordRemovingIntervalTypeCurrent = value;
            }
        }

        public string InspectorRecordRemovingIntervalTypeCurrentName
        {
            get
            {
                return InspectorRecordRemovingIntervalTypeUtils.Format(m_Settings.InspectorRecordRemovingIntervalTypeCurrent);
            }
        }

        /// <summary>
        /// A null settings object throws immediately because every property and the subscription
        /// below dereference it.
        /// </summary>
        public PrefsInspectorViewModel(IInspectorIntervalSettings settings)
        {
            if (settings == null)
            {
                throw new ParameterException(nameof(settings), settings);
            }

            m_IsDisposed = false;
            m_Settings = settings;

            m_Settings.PropertyChanged += InspectorIntervalSettings_PropertyChanged;
        }

        /// <summary>
        /// Detaching is required to release the view model from the settings object's event list.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Settings.PropertyChanged -= InspectorIntervalSettings_PropertyChanged;
                m_IsDisposed = true;
            }
        }

        private void InspectorIntervalSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Each settings name raises its enum property and the matching Name together, so the
            // displayed text stays in step. Unrelated names fall through and raise nothing, and
            // the sender is not inspected.
            switch (args.PropertyName)
            {
                case "InspectorPeriodicScanIntervalTypeCurrent":
                    RaisePropertyChangedEvent("InspectorPeriodicScanIntervalTypeCurrent");
                    RaisePropertyChangedEvent("InspectorPeriodicScanIntervalTypeCurrentName");
                    break;

                case "InspectorAccessPointRemovingIntervalTypeCurrent":
                    RaisePropertyChangedEvent("InspectorAccessPointRemovingIntervalTypeCurrent");
                    RaisePropertyChangedEvent("InspectorAccessPointRemovingIntervalTypeCurrentName");
                    break;

                case "InspectorRecordRemovingIntervalTypeCurrent":
                    RaisePropertyChangedEvent("InspectorRecordRemovingIntervalTypeCurrent");
                    RaisePropertyChangedEvent("InspectorRecordRemovingIntervalTypeCurrentName");
                    break;
            }
        }
    }
}
