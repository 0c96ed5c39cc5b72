using System.ComponentModel;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Read only Observable value meta interface.
    /// </summary>
    public interface IReadOnlyObservableValue<TValue> : INotifyPropertyChanged
    {
        /// <summary>
        /// Meta.
        /// </summary>
        TValue Value { get; }
    }
}
