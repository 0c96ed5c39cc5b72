/*
 * A top-level explorer node that holds a list of building explorer view models and tracks which of
 * them is current. It owns its items: Dispose disposes each of them and then empties the list.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Resources.Strings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels.Planning
{
    public sealed class RootExplorerElementViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;

        private readonly ObservableCollection<BuildingExplorerElementViewModel> m_Items;
        private BuildingExplorerElementViewModel m_CurrentElement;

        public ObservableCollection<BuildingExplorerElementViewModel> Items => m_Items;

        /// <summary>
        /// Raises CurrentElement only when the value differs; null is allowed and is the starting
        /// value.
        /// </summary>
        public BuildingExplorerElementViewModel CurrentElement
        {
            get
            {
                return m_CurrentElement;
            }
            set
            {
                if (m_CurrentElement != value)
                {
                    m_CurrentElement = value;
                    RaisePropertyChangedEvent("CurrentElement");
                }
            }
        }

        /// <summary>
        /// Rejects a null sequence or any null entry with ParameterException; the items are copied
        /// into a new observable collection, so later changes to the source sequence do not show
        /// here.
        /// </summary>
        public RootExplorerElementViewModel(IEnumerable<BuildingExplorerElementViewModel> items)
        {
            if (items == null || items.Any(o => o == null))
            {
                throw new ParameterException("items", items);
            }
            m_IsDisposed = false;
            m_Items = new ObservableCollection<BuildingExplorerElementViewModel>(items);
            m_CurrentElement = null;
        }

        /// <summary>
        /// Runs once, and a second call does nothing; afterwards Items is empty while
        /// CurrentElement keeps its last value.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                foreach (BuildingExplorerElementViewModel item in m_Items)
                {
                    item.Dispose();
                }
                m_Items.Clear();
                m_IsDisposed = true;
            }
        }
    }
}
