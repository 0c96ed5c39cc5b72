using BaseFramework.ViewModels;
using System;
using System.ComponentModel;

namespace LorlaTo.ViewModels
{
    /// <summary>General parameter value representation with observable value.</summary>
    /// <typeparam name="TValue">Value type.</typeparam>
    public class AppParameterObservableValue<TValue> : ViewModel, IObservableValue<TValue>
    {
        /// <summary>Parameter value.</summary>
        private TValue m_Value;

        /// <summary>Parameter value.</summary>
        public TValue Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                // object.Equals handles null and boxed values, so setting an equal value raises
                // nothing.
                if (!object.Equals(m_Value, value))
                {
                    m_Value = value;
                    RaisePropertyChangedEvent("Value");
                }
            }
        }

        /// <summary>Parameter default value (read-only).</summary>
        public TValue DefaultValue
        {
            get
            {
                return m_DefaultValue;
            }
        }

        /// <summary>Parameter default value.</summary>
        private readonly TValue m_DefaultValue;

        /// <summary>Initializes a new instance of <see cref="AppParameterObservableValue{TValue}" />.</summary>
        /// <param name="value">Parameter value.</param>
        /// <param name="defaultValue">Parameter default value.</param>
        public AppParameterObservableValue(TValue value, TValue defaultValue) : base()
        {
            m_Value = value;
            m_DefaultValue = defaultValue;
        }

        /// <summary>Resets parameter value to the default state.</summary>
        public void Reset()
        {
            // Reset goes through the Value setter, so it notifies only if the value actually
            // changes.
            Value = m_DefaultValue;
        }
    }
}
