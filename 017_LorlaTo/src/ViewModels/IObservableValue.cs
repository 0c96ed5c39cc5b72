using System.ComponentModel;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Observable value meta interface.
    /// </summary>
    public interface IObservableValue<TValue> : INotifyPropertyChanged
    {
        /// <summary>
        /// Meta.
        /// </summary>
        TValue Value { get; set; }

        /// <summary>
        /// Meta.
        /// </summary>
        TValue DefaultValue { get; }

        /// <summary>
        /// Meta.
        /// </summary>
        void Reset();
    }
}
