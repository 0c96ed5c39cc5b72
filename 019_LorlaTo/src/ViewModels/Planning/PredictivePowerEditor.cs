using System;
using System.ComponentModel;
using BaseFramework.Exceptions;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// Represents a predictive power editor. Current value is added to antenna gain.
    /// </summary>
    public class PredictivePowerEditor : AppParameterValueEditor
    {
        #region FIELDS
        private double m_Antenna;
        #endregion

        #region PROPERTIES
        
        /// <summary>
        /// Gets or sets the Antenna's gain.
        /// </summary>
        public double Antenna
        {
            get => m_Antenna;
            set
            {
                if (m_Antenna != value)
                {
                    m_Antenna = value;

                    RaisePropertyChangedEvent(nameof(Antenna));
                    RaisePropertyChangedEvent(nameof(PowerWithAntenna));
                }
            }
        }
        
        /// <summary>
        /// Gets the power sum with antenna gain.
        /// </summary>
        public double PowerWithAntenna => Math.Round(Current + m_Antenna, 2);

        #endregion //properties

        #region CONSTRUCTORS
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictivePowerEditor" /> class.
        /// </summary>
        /// <param name="parameter">The title.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        /// <param name="lower">The lower.</param>
        /// <param name="lowerReachable">if set to <c>true</c> [lower reachable].</param>
        /// <param name="upper">The upper.</param>
        /// <param name="upperReachable">if set to <c>true</c> [upper reachable].</param>
        /// <param name="current">The current.</param>
        /// <param name="step">The step.</param>
        /// <param name="antenna">The antenna gain.</param>
        public PredictivePowerEditor(
            string parameter, string unit, string propertyName, double min, double max, 
            IReadOnlyObservableValue<double> lower, bool lowerReachable, 
            IReadOnlyObservableValue<double> upper, bool upperReachable, 
            IObservableValue<double> current, 
            double step = 1, double antenna = 5) 
            : base(parameter, unit, propertyName, min, max, lower, lowerReachable, upper, upperReachable, current, step)
        {
            m_Antenna = antenna;

            // PowerWithAntenna depends on Current, which the base class owns, so its change
            // notification is forwarded from here.
            base.PropertyChanged += Base_PropertyChanged;
        }
        
        /// <summary>
        ///  Handles the <see cref="PropertyChanged" />  event of <see cref="Current" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void Base_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The property name is matched as a literal string, so renaming Current in the base
            // class would silently stop this refresh.
            if (sender is AppParameterValueEditor && args.PropertyName == "Current")
            {
                RaisePropertyChangedEvent("PowerWithAntenna");
            }
        }
        #endregion
    }
}
