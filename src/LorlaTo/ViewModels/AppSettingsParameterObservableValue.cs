using BaseFramework.ViewModels;
using LorlaTo.Properties;
using System.ComponentModel;

namespace LorlaTo.ViewModels
{
    /// <summary>
    ///     Helper class that encapsulates reading and updating a parameter in the AppSettings class
    ///     making it exposed as an observable value that can bind to controls.
    /// </summary>
    /// <typeparam name="TValue">A type for the parameter.</typeparam>
    public class AppSettingsParameterObservableValue<TValue> : ViewModel, IObservableValue<TValue>, IReadOnlyObservableValue<TValue>
    {
        #region Private properties

        /// <summary>
        ///     Instance of the setting class that contains the parameter.
        /// </summary>
        /// <example>
        ///     AppSettings.Default
        /// </example>
        private readonly AppSettings m_AppSettings;

        /// <summary>
        ///     The name of the parameter within the settings instance to encapsulate.
        /// </summary>
        private readonly string m_ParameterName;
        #endregion

        public TValue Value
        {
            // The stored object is cast on every read, so a parameter whose stored type differs
            // from TValue throws InvalidCastException here rather than at construction.
            get => (TValue)m_AppSettings[m_ParameterName];
            set => m_AppSettings[m_ParameterName] = value;
        }

        public TValue DefaultValue => (TValue)m_AppSettings.GetPropertyDefaultValue(m_ParameterName);

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="settings"> Instance of the setting class that contains the parameter.</param>
        /// <param name="parameter"> The name of the parameter within the settings instance to encapsulate.</param>
        /// <exception cref="BaseFramework.Exceptions.ParameterException">
        ///     &quot;settings&quot;
        ///     or
        ///     &quot;parameter&quot;.
        /// </exception>
        public AppSettingsParameterObservableValue(AppSettings settings, string parameter)
        {
            if (settings == null) {
                throw new BaseFramework.Exceptions.ParameterException(nameof(settings), settings);
            }

            // Only null is rejected; an empty or unknown name passes and fails later on access.
            if (parameter == null) {
                throw new BaseFramework.Exceptions.ParameterException(nameof(parameter), parameter);
            }

            m_AppSettings = settings;
            m_ParameterName = parameter;
            // The handler keeps this object reachable from the settings instance for as long as
            // that instance lives, since it is never detached here.
            m_AppSettings.PropertyChanged += AppSettings_PropertyChanged;
        }

        public void Reset()
        {
            // No event is raised directly here; the screen updates through the settings' own
            // PropertyChanged for this parameter.
            m_AppSettings.ResetPropertyValue(m_ParameterName);
        }

        #region Event Handling

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only events from a settings instance are considered; any other sender leaves the
            // bound value untouched.
            if (sender is AppSettings) {

                bool updateValue = args.PropertyName == m_ParameterName;

                // A range limit's shown value also depends on the data scale type of the same
                // visualization, so a scale type change for that visualization re-notifies Value
                // even though the stored limit itself did not change.
                if (!updateValue && VisualizationTypeUtils.IsDataScaleTypePropertyName(args.PropertyName) && AppParameterValueEditors.IsRangeMinMaxPropertyName(m_ParameterName)) {
                    var scaleVisType = VisualizationTypeUtils.GetVisualizationTypeForDataScaleTypePropertyName(args.PropertyName);
                    var rangeMinMaxVisType = VisualizationTypeUtils.GetVisualizationTypeForRangeMinMaxPropertyName(m_ParameterName);
                    updateValue = scaleVisType == rangeMinMaxVisType;
                }

                if (updateValue) {
                    RaisePropertyChangedEvent(nameof(Value));
                }
            }
        }
        #endregion
    }
}
