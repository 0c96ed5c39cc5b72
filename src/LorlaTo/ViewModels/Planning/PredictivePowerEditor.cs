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
        /// <param name="title">The title.</param>
        /// <param name="format">The unit.</param>
        /// <param name="unit">Name of the property.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        /// <param name="confirmedMin">The lower.</param>
        /// <param name="isConfirmedMinEnabled">if set to <c>true</c> [lower reachable].</param>
        /// <param name="confirmedMax">The upper.</param>
        /// <param name="isConfirmedMaxEnabled">if set to <c>true</c> [upper reachable].</param>
        /// <param name="value">The current.</param>
        /// <param name="step">The step.</param>
        /// <param name="antenna">The antenna gain.</param>
        public PredictivePowerEditor(
            string title, string format, string unit, double min, double max, 
            IReadOnlyObservableValue<double> confirmedMin, bool isConfirmedMinEnabled, 
            IReadOnlyObservableValue<double> confirmedMax, bool isConfirmedMaxEnabled, 
            IObservableValue<double> value, 
            double step = 1, double antenna = 5) 
            : base(title, format, unit, min, max, confirmedMin, isConfirmedMinEnabled, confirmedMax, isConfirmedMaxEnabled, value, step)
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
