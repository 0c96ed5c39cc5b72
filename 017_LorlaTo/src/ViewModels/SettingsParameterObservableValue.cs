/*
 * Exposes one named entry of AppSettings as a read-write observable value. Value reads and writes
 * through the settings indexer, and a PropertyChanged handler re-raises changes of that entry as a
 * change of Value.
 */
using System.ComponentModel;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.ViewModels
{
    public class SettingsParameterObservableValue<TValue> : ViewModel, IObservableValue<TValue>
    {
        public TValue Value
        {
            // The cast fails at run time if the stored object is not a TValue.
            get { return (TValue) m_AppSettings[m_ParameterName]; }
            set { m_AppSettings[m_ParameterName] = value; }
        }

        public SettingsParameterObservableValue(AppSettings settings, string parameter)
        {
            if (settings == null)
                throw new ParameterException("settings", settings);
            if (parameter == null)
                throw new ParameterException("parameter", parameter);
            m_AppSettings = settings;
            m_ParameterName = parameter;
            m_AppSettings.PropertyChanged += AppSettings_PropertyChanged;
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only a change whose property name equals this parameter is forwarded, and changes to
            // other settings are ignored.
            if (sender is AppSettings && args.PropertyName == m_ParameterName)
                RaisePropertyChangedEvent(nameof(Value));
        }

        private readonly AppSettings m_AppSettings;
        private readonly string m_ParameterName;
    }
}
