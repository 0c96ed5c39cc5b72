/*
 * Holds a value of any type that raises a Value change notification, plus a fixed default that
 * Reset restores.
 */
using BaseFramework.ViewModels;
using System;
using System.ComponentModel;

namespace LorlaTo.ViewModels
{
    public class AppParameterObservableValue<TValue>: ViewModel, IObservableValue<TValue>
    {
        public AppParameterObservableValue(TValue value, TValue defaultValue)
        {
            m_Value = value;
            m_DefaultValue = defaultValue;
        }

        public TValue Value
        {
            get { return m_Value; }
            set
            {
                // object.Equals handles nulls, so setting an equal value, including null to null,
                // raises no notification.
                if (!object.Equals(m_Value, value))
                {
                    m_Value = value;

                    RaisePropertyChangedEvent("Value");
                }
            }
        }

        public TValue DefaultValue
        {
            get { return m_DefaultValue; }
        }

        public void Reset()
        {
            Value = m_DefaultValue;
        }

        private TValue m_Value;
        private readonly TValue m_DefaultValue;
    }
}
