using BaseFramework.Exceptions;
using LorlaTo.Configuration;
using LorlaTo.ViewModels;
using System;
using System.ComponentModel;

namespace LorlaTo.Infrastructure.Configuration
{
    /// <summary>
    /// Class that provides interval settings of the Inspector
    /// </summary>
    public sealed class InspectorIntervalSettings : IInspectorIntervalSettings
    {
        /// <summary>
        /// The getter and setter pairs are stored instead of an AppSettings reference, so the same
        /// wrapper can sit over any INotifyPropertyChanged source and its accessors.
        /// </summary>
        private readonly INotifyPropertyChanged m_Source;
        private readonly Func<InspectorPeriodicScanIntervalType> m_GetPeriodicScanInterval;
        private readonly Action<InspectorPeriodicScanIntervalType> m_SetPeriodicScanInterval;
        private readonly Func<InspectorAccessPointRemovingIntervalType> m_GetAccessPointRemovingInterval;
        private readonly Action<InspectorAccessPointRemovingIntervalType> m_SetAccessPointRemovingInterval;
        private readonly Func<InspectorRecordRemovingIntervalType> m_GetRecordRemovingInterval;
        private readonly Action<InspectorRecordRemovingIntervalType> m_SetRecordRemovingInterval;

        #region Members

        /// <summary>
        /// Occurs when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged
        {
            // Handlers are forwarded to the source, so subscribers see change notifications raised
            // under the source's own property names, and a handler stays attached to the source
            // until it is removed here.
            add { m_Source.PropertyChanged += value; }
            remove { m_Source.PropertyChanged -= value; }
        }

        /// <summary>
        /// The interval between the Active Scan with which measured access point data for Inspector Tabular View is updated
        /// </summary>
        public InspectorPeriodicScanIntervalType InspectorPeriodicScanIntervalTypeCurrent
        {
            // Each read goes through the delegate, so the value is never cached and always
            // reflects the source at the time of the call.
            get { return m_GetPeriodicScanInterval.Invoke(); }
            // Writing goes straight to the source; any validation or change notification is the
            // source's job, not this wrapper's.
            set { m_SetPeriodicScanInterval.Invoke(value); }
        }

        /// <summary>
        /// The time period after which the access point will be removed from the list if it wasn't updated, shown on Inspector Tabular View
        /// </summary>
        public InspectorAccessPointRemovingIntervalType InspectorAccessPointRemovingIntervalTypeCurrent
        {
            get { return m_GetAccessPointRemovingInterval.Invoke(); }
            set { m_SetAccessPointRemovingInterval.Invoke(value); }
        }

        /// <summary>
        /// The time period after which the access point's current record will be cleared if it wasn't updated, shown on Inspector Tabular View
        /// </summary>
        public InspectorRecordRemovingIntervalType InspectorRecordRemovingIntervalTypeCurrent
        {
            get { return m_GetRecordRemovingInterval.Invoke(); }
            set { m_SetRecordRemovingInterval.Invoke(value); }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructs an InspectorIntervalSettings instance
        /// </summary>
        /// <param name="settings">The instance of the <see cref="AppSettings"/> class</param>
        public InspectorIntervalSettings(AppSettings settings)
            : this(settings,
                () => settings.InspectorPeriodicScanIntervalTypeCurrent,
                value => settings.InspectorPeriodicScanIntervalTypeCurrent = value,
                () => settings.InspectorAccessPointRemovingIntervalTypeCurrent,
                value => settings.InspectorAccessPointRemovingIntervalTypeCurrent = value,
                () => settings.InspectorRecordRemovingIntervalTypeCurrent,
                value => settings.InspectorRecordRemovingIntervalTypeCurrent = value)
        {
        }

        /// <summary>
        /// Constructs an InspectorIntervalSettings instance
        /// </summary>
        /// <param name="source">The instance of the <see cref="INotifyPropertyChanged"/> interface</param>
        /// <param name="getPeriodicScanInterval">Function that returns a value of the <see cref="InspectorPeriodicScanIntervalType"/> value</param>
        /// <param name="setPeriodicScanInterval">Action that sets a value of the <see cref="InspectorPeriodicScanIntervalType"/> value</param>
        /// <param name="getAccessPointRemovingInterval">Function that returns a value of the <see cref="InspectorAccessPointRemovingIntervalType"/> value</param>
        /// <param name="setAccessPointRemovingInterval">Action that sets a value of the <see cref="InspectorAccessPointRemovingIntervalType"/> value</param>
        /// <param name="getRecordRemovingInterval">Function that returns a value of the <see cref="InspectorRecordRemovingIntervalType"/> value</param>
        /// <param name="setRecordRemovingInterval">Action that sets a value of the <see cref="InspectorRecordRemovingIntervalType"/> value</param>
        public InspectorIntervalSettings(INotifyPropertyChanged source, Func<InspectorPeriodicScanIntervalType> getPeriodicScanInterval,
           Action<InspectorPeriodicScanIntervalType> setPeriodicScanInterval,
           Func<InspectorAccessPointRemovingIntervalType> getAccessPointRemovingInterval,
           Action<InspectorAccessPointRemovingIntervalType> setAccessPointRemovingInterval,
           Func<InspectorRecordRemovingIntervalType> getRecordRemovingInterval,
           Action<InspectorRecordRemovingIntervalType> setRecordRemovingInterval)
        {
            // Every delegate is checked here so a null is reported at construction rather than as
            // a NullReferenceException on the first property access.
            if (source == null)
                throw new ParameterException(nameof(source), source);
            if (getPeriodicScanInterval == null)
                throw new ParameterException(nameof(getPeriodicScanInterval), getPeriodicScanInterval);
            if (setPeriodicScanInterval == null)
                throw new ParameterException(nameof(setPeriodicScanInterval), setPeriodicScanInterval);
            if (getAccessPointRemovingInterval == null)
                throw new ParameterException(nameof(getAccessPointRemovingInterval), getAccessPointRemovingInterval);
            if (setAccessPointRemovingInterval == null)
                throw new ParameterException(nameof(setAccessPointRemovingInterval), setAccessPointRemovingInterval);
            if (getRecordRemovingInterval == null)
                throw new ParameterException(nameof(getRecordRemovingInterval), getRecordRemovingInterval);
            if (setRecordRemovingInterval == null)
                throw new ParameterException(nameof(setRecordRemovingInterval), setRecordRemovingInterval);

            // The fields are assigned only after all checks pass, so a half-built instance is
            // never left behind.
            this.m_Source = source;
            this.m_GetPeriodicScanInterval = getPeriodicScanInterval;
            this.m_SetPeriodicScanInterval = setPeriodicScanInterval;
            this.m_GetAccessPointRemovingInterval = getAccessPointRemovingInterval;
            this.m_SetAccessPointRemovingInterval = setAccessPointRemovingInterval;
            this.m_GetRecordRemovingInterval = getRecordRemovingInterval;
            this.m_SetRecordRemovingInterval = setRecordRemovingInterval;
        }

        #endregion
    }
}
