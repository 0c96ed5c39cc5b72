using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels.Inspector
{
    /// <summary>
    /// <see cref="ChannelsViewModel"/> is a view model to represent channels that are present in the collection of <see cref="AccessPointViewModel"/> objects
    /// </summary>
    public class ChannelsViewModel : ViewModel
    {
        #region Events

        /// <summary>
        /// Represents the method that will handle the CanSelect event
        /// </summary>
        public event CanSelectByOptionEventHandler CanSelect;

        /// <summary>
        /// Occurs when selection begins
        /// </summary>
        public event EventHandler BeginSelect;

        /// <summary>
        /// Ocurrs when selection ends
        /// </summary>
        public event EventHandler EndSelect;

        #endregion

        /// <summary>
        /// The source is enumerated again on every refresh and selection, so later changes to it
        /// show up without rebuilding this view model.
        /// </summary>
        private readonly IEnumerable<AccessPointViewModel> m_Elements;

        /// <summary>
        /// Only Refresh writes to this collection. Views bind to the read-only wrapper around it.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<string> m_Options;
        private readonly  System.Collections.ObjectModel.ReadOnlyObservableCollection<string> m_OptionsView;

        public System.Collections.ObjectModel.ReadOnlyObservableCollection<string> Options => m_OptionsView;

        /// <summary>
        /// A new command is made on each get. The option can be selected only when it is currently
        /// listed.
        /// </summary>
        public System.Windows.Input.ICommand SelectByOptionCommand => Cmd.Create<string>(option =>
        {
            SelectByOption(option, false);
        }, option => m_Options.Contains(option));

        /// <summary>
        /// This works like SelectByOptionCommand, but access points that are already checked stay
        /// checked.
        /// </summary>
        public System.Windows.Input.ICommand AddToSelectionByOptionCommand => Cmd.Create<string>(option
            =>
        {
            SelectByOption(option, true);
        }, option => m_Options.Contains(option));

        public ChannelsViewModel(IEnumerable<AccessPointViewModel> collection)
        {
            if (collection == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(collection), collection);
            }

            m_Elements = collection;

            m_Options = new();
            m_OptionsView = new(m_Options);

            Refresh();
        }

        /// <summary>
        /// Refreshes the internal collection with actual channel numbers of the source collection
        /// </summary>
        public void Refresh()
        {
            // The set removes duplicate channels, so five access points on channel 6 give one "6"
            // option. A null access point adds a null entry.
            var options = new HashSet<string>();
            foreach (AccessPointViewModel? accessPoint in m_Elements)
            {
                options.Add(accessPoint?.State.Channel.BaseNumber.ToString());
            }

            var sorted = new List<string>(options);
            // The alphanumeric comparer puts "11" after "2", where plain string order would put it
            // first.
            sorted.Sort(Base.Misc.AlphaNumericStringComparer.IgnoreCaseComparer);

            Refresh(sorted);
        }

        /// <summary>
        /// Refreshes the internal collection with values of the <paramref name="options"/>
        /// </summary>
        /// <param name="options">A collection of channel numbers that must be included into the internal collection</param>
        /// <exception cref="BaseFramework.Exceptions.ParameterException"><paramref name="options"/> must not be null.</exception>
        public void Refresh(IReadOnlyList<string> options)
        {
            if (options == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(options), options);
            }

            // The list is rebuilt only when the content or order differs, so an unchanged list
            // raises no collection change events.
            if (!m_Options.SequenceEqual(options))
            {
                m_Options.Clear();
                foreach (string option in options)
                {
                    m_Options.Add(option);
                }
            }
        }

        /// <summary>
        /// Selection is worked out in full before anything is applied. If CanSelect refuses, no
        /// IsChecked value changes.
        /// </summary>
        private void SelectByOption(string option, bool add)
        {
            var unselected = new List<AccessPointViewModel>();
            var selected = new List<AccessPointViewModel>();
            int counter = 0;
            bool check;
            foreach (AccessPointViewModel? accessPoint in m_Elements)
            {
                if (accessPoint != null)
                {
                    // When adding, a checked access point stays checked. Otherwise only access
                    // points on the option's channel end up checked.
                    check = (add && accessPoint.IsChecked)
                            || string.Equals(accessPoint.State.Channel.BaseNumber.ToString(), option);

                    if (check)
                    {
                        // The counter holds how many access points would be checked after the
                        // change, and it includes ones that are already checked.
                        counter++;
                    }

                    // Only access points whose state actually changes are collected, so untouched
                    // ones get no setter calls.
                    if (accessPoint.IsChecked != check)
                    {
                        if (check)
                        {
                            selected.Add(accessPoint);
                        }
                        else
                        {
                            unselected.Add(accessPoint);
                        }
                    }
                }
            }

            var e = new CanSelectByOptionEventArgs(counter);

            // Запрашиваем возможность изменения выделения.
            CanSelect?.Invoke(this, e);
            // With no CanSelect handler the outcome depends on the default of IsAllowed in
            // CanSelectByOptionEventArgs.
            if (e.IsAllowed)
            {
                // Если изменение разрешено, то выделяем или отменяем выделение в соответствии с полученными параметрами.
                BeginSelect?.Invoke(this, EventArgs.Empty);
                // Unchecking is done before checking, and both happen between BeginSelect and
                // EndSelect so listeners can batch the changes.
                foreach (AccessPointViewModel accessPoint in unselected)
                {
                    accessPoint.IsChecked = false;
                }

                foreach (AccessPointViewModel accessPoint in selected)
                {
                    accessPoint.IsChecked = true;
                }

                EndSelect?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
