/*
 * Holds one value fixed at construction and exposes it through the read-only observable value
 * interface, so Value never changes afterwards.
 */
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    public class AppParameterReadOnlyObservableValue<TValue> : ViewModel, IReadOnlyObservableValue<TValue>
    {
        private readonly TValue m_Value;

        public TValue Value => m_Value;

        public AppParameterReadOnlyObservableValue(TValue value)
        {
            m_Value = value;
        }
    }
}
