/*
 * Presents a fixed, non-empty list of access point element view models one at a time. Previous and
 * next commands move an index, and IndexValue shows the position. The current element is mirrored
 * into the supplied snapshot: the constructor and each change of ElementCurrent write that
 * element's Prototype to the snapshot's AccessPointDescriptionCurrent, so the snapshot follows
 * what the popup shows. m_Index and m_ElementCurrent must move together, so both commands update
 * them and then announce IndexValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;

using LorlaTo.Core.Data.Survey;

namespace LorlaTo.ViewModels
{
    /// <inheritdoc />
    public class SurveyAccessPointPopupViewModel : ViewModel
    {
        #region Private fields

        /// <summary>
        /// Receives the current element's Prototype. It is set once in the constructor and never
        /// replaced.
        /// </summary>
        private readonly Snapshot m_Snapshot;

        private readonly ObservableCollection<SurveyAccessPointPopupElementViewModel> m_Elements;
        /// <summary>
        /// Zero-based position of m_ElementCurrent within m_Elements. It starts at 0, and the
        /// command guards keep it within 0..Count-1.
        /// </summary>
        private int m_Index;
        private SurveyAccessPointPopupElementViewModel m_ElementCurrent;

        /// <summary>
        /// True when there are at least two elements. It is fixed by the constructor.
        /// </summary>
        private bool m_CanSwitchElements;

        #endregion

        #region Public properties

        public ReadOnlyObservableCollection<SurveyAccessPointPopupElementViewModel> Elements
        {
            // A new read-only wrapper is created on each read. It views m_Elements rather than
            // copying it.
            get { return new ReadOnlyObservableCollection<SurveyAccessPointPopupElementViewModel>(m_Elements); }
        }

        public string IndexValue
        {
            get
            {
                // With one element only the position is shown, e.g. "1". With five elements at
                // index 1 the text is "2/5".
                if (2 > m_Elements.Count)
                {
                    return string.Format("{0}", m_Index + 1);
                }
                else
                {
                    return string.Format("{0}/{1}", m_Index + 1, m_Elements.Count);
                }
            }
        }

        public SurveyAccessPointPopupElementViewModel ElementCurrent
        {
            get
            {
                return m_ElementCurrent;
            }

            private set
            {
                // Comparison is by reference, so assigning the same instance again raises no
                // notification and does not rewrite the snapshot.
                if (!ReferenceEquals(m_ElementCurrent, value))
                {
                    m_ElementCurrent = value;
                    RaisePropertyChangedEvent("ElementCurrent");

                    // Update current description prototype in snapshot
                    if (null != m_ElementCurrent)
                    {
                        m_Snapshot.AccessPointDescriptionCurrent = m_ElementCurrent.Prototype;
                    }
                }
            }
        }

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
                    RaisePropertyChangedEvent("CanSwitchElements");
                }
            }
        }

        public ICommand PreviousElementCommand
        {
            get
            {
                // A fresh command object is built on every read of the property. The operation
                // checks the bound again, so a call at index 0 does nothing.
                Operation op = delegate
                {
                    if (0 <= m_Index - 1)
                    {
                        m_Index--;
                        ElementCurrent = (m_Elements.Count <= m_Index) ? null : m_Elements[m_Index];
                        RaisePropertyChangedEvent("IndexValue");
                    }
                };

                Condition condition = delegate
                {
                    // Enabled only while a previous element exists, i.e. while m_Index is 1 or
                    // more.
                    return (0 <= m_Index - 1);
                };

                return Cmd.Create(op, condition);
            }
        }

        public ICommand NextElementCommand
        {
            get
            {
                Operation op = delegate
                {
                    // Example: with 3 elements, index 1 advances to 2. At index 2 the check 3 < 3
                    // fails and nothing changes.
                    if (m_Index + 1 < m_Elements.Count)
                    {
                        m_Index++;
                        ElementCurrent = (m_Elements.Count <= m_Index) ? null : m_Elements[m_Index];
                        RaisePropertyChangedEvent("IndexValue");
                    }
                };

                Condition condition = delegate
                {
                    return m_Index + 1 < m_Elements.Count;
                };

                return Cmd.Create(op, condition);
            }
        }

        #endregion

        #region Constructor

        public SurveyAccessPointPopupViewModel(Snapshot snapshot, IEnumerable<SurveyAccessPointPopupElementViewModel> collection)
        {
            if (null == snapshot)
            {
                throw new ParameterException("snapshot", snapshot);
            }

            // Rejects a null sequence, an empty one or one containing null, because index 0 and
            // the Prototype read below need a real first element.
            if (null == collection || !collection.Any() || collection.Any(o => null == o))
            {
                throw new ParameterException("collection", collection);
            }

            m_Snapshot = snapshot;
            // The elements are copied into this class's own collection, so later changes to the
            // caller's sequence are not seen here.
            m_Elements = new ObservableCollection<SurveyAccessPointPopupElementViewModel>(collection);
            m_Index = 0;
            // Fields are set directly here, so no property-changed events are raised during
            // construction. The snapshot is then updated by hand to match.
            m_ElementCurrent = m_Elements[0];
            m_CanSwitchElements = 2 <= m_Elements.Count;

            // Update current description prototype in snapshot
            m_Snapshot.AccessPointDescriptionCurrent = m_ElementCurrent.Prototype;
        }

        #endregion
    }
}
