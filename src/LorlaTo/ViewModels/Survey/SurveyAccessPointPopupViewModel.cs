/*
 * Pages through one or more access point elements in a popup, showing one at a time. The current
 * element's description is written to the snapshot's AccessPointDescriptionCurrent at construction
 * and on every change of element. The Previous and Next commands move m_Index and ElementCurrent
 * together within the list bounds, and IndexValue shows the position as text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Survey;

namespace LorlaTo.ViewModels.Survey
{
    public class SurveyAccessPointPopupViewModel : ViewModel
    {
        private readonly Snapshot m_Snapshot;

        /// <summary>
        /// Filled once in the constructor and never changed here.
        /// </summary>
        private readonly ObservableCollection<SurveyAccessPointPopupElementViewModel> m_Elements;

        private int m_Index;
        private SurveyAccessPointPopupElementViewModel m_ElementCurrent;
        private bool m_CanSwitchElements;

        public ReadOnlyObservableCollection<SurveyAccessPointPopupElementViewModel> Elements
        { 
            get
            {
                // Each read returns a new read-only wrapper over the same list.
                return new ReadOnlyObservableCollection<SurveyAccessPointPopupElementViewModel>(m_Elements);
            }
        }
        public string IndexValue
        {
            get
            {
                // Index 1 of 3 elements shows "2/3"; a single element shows just "1".
                return m_Elements.Count >= 2 ? $"{m_Index + 1}/{m_Elements.Count}" : $"{m_Index + 1}";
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
                if (m_ElementCurrent != value)
                {
                    m_ElementCurrent = value;
                    RaisePropertyChangedEvent("ElementCurrent");
                    // A null element is never pushed to the snapshot.
                    if (m_ElementCurrent != null)
                    {
                        m_Snapshot.AccessPointDescriptionCurrent = m_ElementCurrent.Prototype;
                    }
                }
            }
        }
        public bool CanSwitchElements
        {
            get { return m_CanSwitchElements; }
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
                return Cmd.Create(
                    operation: () =>
                    {
                        // Stops at index 0, matching the condition.
                        if (0 <= m_Index - 1)
                        {
                            m_Index--;
                            // Null only if the index were past the end; within bounds this picks
                            // the element at the new index.
                            ElementCurrent = m_Elements.Count <= m_Index ? null : m_Elements[m_Index];
                            RaisePropertyChangedEvent("IndexValue");
                        }
                    },
                    condition: () =>
                    {
                        return 0 <= m_Index - 1;
                    }
                );
            }
        }
        public ICommand NextElementCommand
        {
            get
            {
                return Cmd.Create(
                    operation: () =>
                    {
                        // Stops at the last index, Count - 1.
                        if (m_Index + 1 < m_Elements.Count)
                        {
                            m_Index++;
                            ElementCurrent = m_Elements.Count <= m_Index ? null : m_Elements[m_Index];
                            RaisePropertyChangedEvent("IndexValue");
                        }
                    },
                    condition: () =>
                    {
                        return m_Index + 1 < m_Elements.Count;
                    }
                );
            }
        }
        public SurveyAccessPointPopupViewModel(Snapshot snapshot, IEnumerable<SurveyAccessPointPopupElementViewModel> collection)
        {
            if (snapshot == null)
            {
                throw new ParameterException("snapshot", snapshot);
            }

            // A null or empty collection, or one containing a null element, throws
            // ParameterException.
            if (collection == null || !collection.Any() || collection.Any(o => o == null))
            {
                throw new ParameterException("collection", collection);
            }

            m_Snapshot = snapshot;
            m_Elements = new ObservableCollection<SurveyAccessPointPopupElementViewModel>(collection);
            m_Index = 0;
            // Assigned to the field directly, so no change event is raised here; the snapshot is
            // updated explicitly below instead of through the setter.
            m_ElementCurrent = m_Elements[0];
            // Switching is possible only with two or more elements.
            m_CanSwitchElements = 2 <= m_Elements.Count;
            m_Snapshot.AccessPointDescriptionCurrent = m_ElementCurrent.Prototype;
        }
    }
}
