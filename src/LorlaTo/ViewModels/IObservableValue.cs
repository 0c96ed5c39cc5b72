/*
 * Observable wrapper with a settable Value, a read-only DefaultValue and a Reset method; changes
 * raise PropertyChanged.
 */
using System.ComponentModel;

namespace LorlaTo.ViewModels
{
	public interface IObservableValue<TValue> : INotifyPropertyChanged
	{
		#region Public Properties

		TValue Value { get; set; }

		TValue DefaultValue { get; }

		#endregion

		#region Public Methods

		void Reset ();

		#endregion
	}
}
