using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace LorlaTo.ViewModels.Inspector
{
    /// <summary>
    /// Chart elements of the inspector's graphs; elements come and go by whole scans, so a range
    /// added or removed raises one reset instead of a change per element.
    /// </summary>
    public class InspectorChartElementCollection<TElement> : ObservableCollection<TElement>
    {
        public void AddRange(IEnumerable<TElement> elements)
        {
            CheckReentrancy();
            foreach (var element in elements)
            {
                Items.Add(element);
            }

            RaiseReset();
        }

        public void RemoveRange(IEnumerable<TElement> elements)
        {
            CheckReentrancy();
            foreach (var element in elements)
            {
                Items.Remove(element);
            }

            RaiseReset();
        }

        protected void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
