/*
 * Exposes one value, fixed in the constructor, through IReadOnlyObservableValue, and nothing here
 * changes it or raises a change.
 */
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    public class ConstantObservableValue<TValue> : ViewModel, IReadOnlyObservableValue<TValue>
    {
        public TValue Value => m_Value;

        public ConstantObservableValue(TValue value)
        {
            m_Value = value;
        }

        private readonly TValue m_Value;
    }
}
