using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    /// <summary>General parameter value representation with read-only observable value.</summary>
    /// <typeparam name="TValue">Value type.</typeparam>
    public class AppParameterReadOnlyObservableValue<TValue> : ViewModel, IReadOnlyObservableValue<TValue>
    {
        /// <summary>Parameter value.</summary>
        private readonly TValue m_Value;

        /// <summary>Parameter value.</summary>
        public TValue Value
        {
            get
            {
                return m_Value;
            }
        }

        /// <summary>Initializes a new instance of <see cref="AppParameterReadOnlyObservableValue{TValue}" />.</summary>
        /// <param name="value">Parameter value.</param>
        public AppParameterReadOnlyObservableValue(TValue value) : base()
        {
            m_Value = value;
        }
    }
}
