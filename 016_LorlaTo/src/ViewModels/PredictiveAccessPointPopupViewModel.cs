/*
 * Steps a popup through a non-empty list of router band view models one at a time, keeping a
 * zero-based index and the current element in step. The previous and next commands move the index
 * within bounds and assign ElementCurrent. That setter makes the chosen band and its router the
 * current selection of the objects that own them. The constructor applies the same selection to
 * the first element, so the owners already reflect index 0 before any command runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;

namespace LorlaTo.ViewModels
{
    /// <summary>Represents the popup view model for the predictive access point.</summary>
    public class PredictiveAccessPointPopupViewModel : ViewModel
    {
        /// <summary>
        /// Copied from the constructor argument, and nothing in this class adds or removes entries,
        /// so the bounds the commands check stay valid.
        /// </summary>
        private readonly ObservableCollection<RouterBandViewModel> m_Elements;

        private int m_Index;

        private RouterBandViewModel m_ElementCurrent;

        private bool m_CanSwitchElements;

        public ReadOnlyObservableCollection<RouterBandViewModel> Elements
        {
            get
            {
                // A new read-only wrapper is built on each get, so callers can read the list but
                // cannot change it.
                return new ReadOnlyObservableCollection<RouterBandViewModel>(m_Elements);
            }
        }

        public string IndexValue
        {
            get
            {
                // With two or more elements the position shows as one-based "current/total", so
                // index 1 of 3 gives "2/3"; a single element shows just "1".
                if (2 <= m_Elements.Count)
                {
                    return $"{m_Index + 1}/{m_Elements.Count}";
                }

                return $"{m_Index + 1}";
            }
        }
        
        /// <summary>Gets the current element.</summary>
        public RouterBandViewModel ElementCurrent
        {
            get
            {
                return m_ElementCurrent;
            }

            private set
            {
                if (m_ElementCurrent != value)
                {
                    m_ElementCurrent = value;
                    RaisePropertyChangedEvent(nameof(ElementCurrent));

                    if (m_ElementCurrent != null)
                    {
                        // The band becomes its router's current band, and that router becomes its
                        // own parent's current router.
                        m_ElementCurrent.Data.Parent.Parent.RouterCurrent = m_ElementCurrent.Data.Parent;
                        m_ElementCurrent.Data.Parent.BandCurrent = m_ElementCurrent.Data;
                    }
                }
            }
        }

        /// <summary>Gets a flag indicating whether the user can switch elements.</summary>
        public bool CanSwitchElements
        {
            get
            {
                return m_CanSwitchElements;
            }

            private set
            {
                if (m_CanSwitchElements != value)
                {
                    m_CanSwitchElements = value;
                    RaisePropertyChangedEvent(nameof(CanSwitchElements));
                }
            }
        }

        public ICommand PreviousElementCommand
        {
            get
            {
                Operation op = () =>
                {
                    // Repeats the command condition so that a direct call at index 0 does nothing.
                    if (0 <= m_Index - 1)
                    {
                        m_Index--;
                        ElementCurrent = m_Elements.Count <= m_Index ? null : m_Elements[m_Index];
                        // IndexValue is computed from m_Index, so it needs its own change
                        // notification.
                        RaisePropertyChangedEvent(nameof(IndexValue));
                    }
                };

                Condition cond = () => 0 <= m_Index - 1;

                return Cmd.Create(op, cond);
            }
        }

        public ICommand NextElementCommand
        {
            get
            {
                Operation op = () =>
                {
                    // With 3 elements, moving from index 1 to 2 is allowed; at index 2 nothing
                    // happens.
                    if (m_Index + 1 < m_Elements.Count)
                    {
                        m_Index++;
                        ElementCurrent = m_Elements.Count <= m_Index ? null : m_Elements[m_Index];
                        RaisePropertyChangedEvent(nameof(IndexValue));
                    }
                };

                Condition cond = () => m_Index + 1 < m_Elements.Count;

                return Cmd.Create(op, cond);
            }
        }

        public PredictiveAccessPointPopupViewModel(IEnumerable<RouterBandViewModel> collection)
        {
            // Null, empty or null-containing input is rejected, because index 0 is read at once
            // and any element may later be dereferenced through Data.Parent.
            if (collection == null || collection.Count() == 0 || collection.Any(o => o == null))
            {
                throw new ParameterException(nameof(collection), collection, null);
            }

            m_Elements = new ObservableCollection<RouterBandViewModel>(collection);
            m_Index = 0;
            m_ElementCurrent = m_Elements[0];
            // Switching is only offered when there are at least two elements.
            m_CanSwitchElements = 2 <= m_Elements.Count;
            // The fields are assigned directly rather than through ElementCurrent, so the setter's
            // owner update is repeated here.
            m_ElementCurrent.Data.Parent.Parent.RouterCurrent = m_ElementCurrent.Data.Parent;
            m_ElementCurrent.Data.Parent.BandCurrent = m_ElementCurrent.Data;
        }
    }
}
