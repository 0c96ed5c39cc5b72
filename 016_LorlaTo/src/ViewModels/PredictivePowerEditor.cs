/*
 * Extends the base parameter editor with an Antenna value and a derived PowerWithAntenna, which is
 * the base Current plus Antenna rounded to two decimals. A change to either input raises the
 * derived property's event. Antenna changes raise it in the setter, and Current changes raise it
 * through a handler on the editor's own PropertyChanged.
 */
using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.ViewModels
{
    public class PredictivePowerEditor : AppParameterValueEditor
    {
        private double m_Antenna;

        public double Antenna
        {
            get
            {
                return (m_Antenna);
            }
            set
            {
                if (m_Antenna != value)
                {
                    m_Antenna = value;
                    RaisePropertyChangedEvent("Antenna");
                    // PowerWithAntenna has no field of its own, so it is announced wherever one of
                    // its inputs changes.
                    RaisePropertyChangedEvent("PowerWithAntenna");
                }
            }
        }

        public double PowerWithAntenna
        {
            get
            {
                // Example: a Current of 17.333 with the default Antenna of 5 gives 22.333, which
                // rounds to 22.33.
                return (Math.Round(Current + m_Antenna, 2));
            }
        }

        public PredictivePowerEditor(string parameter, string unit, double min, double max, IReadOnlyObservableValue<double> lower, bool lowerReachable, 
            IReadOnlyObservableValue<double> upper, bool upperReachable, IObservableValue<double> current, double step = 1, double antenna = 5) :
            base(parameter, unit, min, max, lower, lowerReachable, upper, upperReachable, current, step)
        {
            m_Antenna = antenna;

            // Subscribes to its own event, so changes raised inside the base class also reach
            // Base_PropertyChanged.
            PropertyChanged += Base_PropertyChanged;
        }

        private void Base_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (sender is AppParameterValueEditor)
            {
                if (args.PropertyName == "Current") RaisePropertyChangedEvent("PowerWithAntenna");
            }
        }
    }
}
