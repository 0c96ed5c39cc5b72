using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Represents a view-model containing all project's ungrouped zones
    /// </summary>
    public sealed class DetailsUngroupedZonesViewModel : DataErrorInfoViewModel, IDisposable
    {
        /// <summary>
        /// Reference whether the instance is disposed
        /// </summary>
        private bool m_IsDisposed;
        
        #region Fields

        /// <summary>
        /// Contains reference to the parent view-model
        /// </summary>
        private readonly DetailsProjectViewModel m_Parent;

        /// <summary>
        /// Contains reference to all ungrouped zones
        /// </summary>
        private readonly List<DetailsZoneViewModel> m_Zones;

        /// <summary>
        /// Reference whether the host TreeView must expand this item
        /// </summary>
        private bool m_IsExpanded;
        
        #endregion Fields
        
        #region Properties
        
        /// <summary>
        /// Gets a parent information
        /// </summary>
        public DetailsProjectViewModel Parent
        {
            get { return m_Parent; }
        }
        
        /// <summary>
        /// Gets view-models of project's ungrouped zones
        /// </summary>
        public IEnumerable<DetailsZoneViewModel> Zones
        {
            get { return m_Zones; }
        }

        /// <summary>
        /// Gets items which must be rendered in a tree view
        /// </summary>
        public IEnumerable<ViewModel> Items
        {
            get { return m_Zones; }
        }

        /// <summary>
        /// Gets a count of zones
        /// </summary>
        public int ZoneCount
        {
            get { return m_Zones.Count; }
        }
        
        /// <summary>
        /// Gets a count of all zones' snapshots
        /// </summary>
        public int SnapshotCount
        {
            // Sums are recomputed on each read; no change is raised for them here.
            get { return m_Zones.Sum(o => o.SnapshotCount); }
        }
        
        /// <summary>
        /// Gets a count of all zones' data points
        /// </summary>
        public int DataPointCount
        {
            get { return m_Zones.Sum(o => o.DataPointCount); }
        }

        /// <summary>
        /// Gets a count of all zones' access points
        /// </summary>
        public int AccessPointCount
        {
            get { return m_Zones.Sum(o => o.AccessPointCount); }
        }

        /// <summary>
        /// Gets or sets whether this view model is expanded one
        /// </summary>
        public bool IsExpanded
        {
            get { return m_IsExpanded; }

            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsUngroupedZonesViewModel");
                }

                if (m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    RaisePropertyChangedEvent("IsExpanded");
                }
            }
        }
             
        #endregion Properties
        
        #region Constructors
        
        /// <summary>
        /// Initializes an instance of the view-model
        /// </summary>
        /// <param name="parent">Parent information</param>
        /// <param name="zones">Zones sample information</param>
        /// <param name="selected">Indicates whether the view-model is selected</param>
        public DetailsUngroupedZonesViewModel(
            DetailsProjectViewModel parent,
            IEnumerable<ZoneBase> zones,
            object selected = null)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }
            
            // Null elements are rejected before any child view-model is created, so a failure
            // leaves nothing to dispose.
            if (zones == null || zones.Any(o => o == null))
            {
                throw new ParameterException("zones", zones);
            }

            m_IsDisposed = false;

            m_Parent = parent;
            m_Zones = new List<DetailsZoneViewModel>();
            foreach (var o in zones)
            {
                // Zones get the project as their parent, not this group, so selection from them
                // reaches the root the same way as zones in buildings.
                m_Zones.Add(new DetailsZoneViewModel(parent, o, selected));
            }

            // The group starts expanded when nothing is selected or the selection lies inside it,
            // so the selected item is visible.
            m_IsExpanded = (selected == null)
                           || (m_Zones.Any(z => z.IsSelected || z.Overlap.IsSelected || z.Snapshots.Any(s => s.IsSelected)));
        }
        
        /// <summary>
        /// Free resources
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                foreach (var zone in m_Zones)
                {
                    zone.Dispose();
                }
                
                // Clearing after disposal leaves the counts at zero and stops later commits from
                // reaching disposed zones.
                m_Zones.Clear();

                m_IsDisposed = true;
            }
        }

        #endregion Constructors
        
        #region Public Methods

        /// <summary>
        /// Commit pending edits which exist in dirty properties
        /// </summary>
        public void CommitPendingEdits()
        {
            if (!m_IsDisposed)
            {
                foreach (var item in m_Zones)
                {
                    item.CommitPendingEdits();
                }
            }
        }
        
        #endregion
    }
}
