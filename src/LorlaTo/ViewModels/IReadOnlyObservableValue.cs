/*
 * Read-only observable value: a Value getter plus PropertyChanged notifications.
 */
using System.ComponentModel;

namespace LorlaTo.ViewModels
{
	public interface IReadOnlyObservableValue<TValue> : INotifyPropertyChanged
	{
		#region Public Properties

		TValue Value { get; }

		#endregion
	}
}
