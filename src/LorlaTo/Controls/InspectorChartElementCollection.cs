using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace LorlaTo.Controls
{
	/// <summary>
	///     Elements of an inspector chart. A range is added or removed with one Reset, so the
	///     <see cref="ChartBase" /> bound to it rebuilds and redraws once, not once per element.
	/// </summary>
	public class InspectorChartElementCollection<T> : ObservableCollection<T>
		where T : ChartElement
	{
		public void AddRange(IEnumerable<T> elements)
		{
			CheckReentrancy();

			foreach (T element in elements)
				Items.Add(element);

			RaiseReset();
		}

		/// <summary>
		///     Removes one occurrence of each given element.
		/// </summary>
		public void RemoveRange(IEnumerable<T> elements)
		{
			CheckReentrancy();

			foreach (T element in elements)
				Items.Remove(element);

			RaiseReset();
		}

		private void RaiseReset()
		{
			OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
