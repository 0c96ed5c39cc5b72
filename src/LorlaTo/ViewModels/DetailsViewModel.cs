using System;
using System.ComponentModel;
using System.Linq;
using BaseFramework;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Represents a view-model for work with a details of all project's items
    /// </summary>
    public sealed class DetailsViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Reference whether the instance is disposed
        /// </summary>
        private bool m_IsDisposed;

        #region Fields

        /// <summary>
        /// Reference to the current appearance
        /// </summary>
        private readonly AppearanceType m_AppearanceTypeCurrent;

        /// <summary>
        /// Reference to the root view-model
        /// </summary>
        private readonly DetailsProjectViewModel m_Project;

        /// <summary>
        /// Reference to the current detail of the host project
        /// </summary>
        private ViewModel m_DetailsCurrent;
        
        #endregion Fields
        
        #region Properties

        /// <summary>
        /// Gets a caption of the view model
        /// </summary>
        public string Caption
        {
            get { return !m_IsDisposed ? String.Format(Doc.Caption_ProjectDetails, m_Project.Name) : String.Empty; }
        }

        /// <summary>
        /// Gets current appearance
        /// </summary>
        public AppearanceType AppearanceTypeCurrent
        {
            get { return m_AppearanceTypeCurrent; }
        }
        
        /// <summary>
        /// Gets root information
        /// </summary>
        public DetailsProjectViewModel Project
        {
            get { return m_Project; }
        }
        
        /// <summary>
        /// Gets or sets reference to the current detail of the host project
        /// </summary>
        public ViewModel DetailsCurrent
        {
            get { return m_DetailsCurrent; }

            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsViewModel");
                }

                if (m_DetailsCurrent != value)
                {
                    // Each item's IsSelected is set to whether it equals the new value. A snapshot
                    // set to true calls back into this setter, and the check above ends that
                    // nested call after one more sweep.
                    m_Project.IsSelected = m_Project == value;
                    foreach (var building in m_Project.Buildings)
                    {
                        building.IsSelected = building == value;
                        foreach (var zone in building.Zones)
                        {
                            zone.IsSelected = zone == value;
                            zone.Overlap.IsSelected = zone.Overlap == value;
                            foreach (var snapshot in zone.Snapshots)
                            {
                                snapshot.IsSelected = snapshot == value;
                            }
                        }
                    }
                    // A project may have no ungrouped zones group, so this part is skipped when it
                    // is null.
                    if (m_Project.UngroupedZones != null)
                    {
                        foreach (var zone in m_Project.UngroupedZones.Zones)
                        {
                            zone.IsSelected = zone == value;
                            zone.Overlap.IsSelected = zone.Overlap == value;
                            foreach (var snapshot in zone.Snapshots)
                            {
                                snapshot.IsSelected = snapshot == value;
                            }   
                        }
                    }

                    // The field is written only after the sweep, so a nested call from the sweep
                    // still sees the old value and does not skip.
                    m_DetailsCurrent = value;
                    RaisePropertyChangedEvent("DetailsCurrent");
                }
            }
        }
        
        #endregion Properties

        #region Constructors
        
        /// <summary>
        /// Initializes an instance of the view-model
        /// </summary>
        public DetailsViewModel(AppearanceType appearance, ProjectBase project, object selected = null)
        {
            // Undefined numeric enum values are rejected, since a cast lets any integer through.
            if (!Enum.IsDefined(typeof(AppearanceType), appearance))
            {
                throw new ParameterException("appearance", appearance);
            }

            m_IsDisposed = false;

            m_AppearanceTypeCurrent = appearance;
            // The project tree marks items as selected from the selected object during
            // construction.
            m_Project = new DetailsProjectViewModel(this, project, selected);

            // The current item is found before subscribing, so building the tree raises no Caption
            // updates.
            m_DetailsCurrent = GetDetailsCurrent();

            m_Project.PropertyChanged += Project_PropertyChanged;

            // When nothing matched the selected object, the project itself becomes the selection,
            // so one item is always selected after construction.
            if (m_DetailsCurrent == null)
            {
                m_Project.IsSelected = true;
            }
        }
        
        #endregion Constructors
        
        #region Public Methods

        /// <summary>
        /// Free resources
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Unsubscribing before disposing stops the project from calling back into a
                // disposed instance.
                m_Project.PropertyChanged -= Project_PropertyChanged;
                m_Project.Dispose();

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Commit pending edits which exist in dirty properties
        /// </summary>
        public void CommitPendingEdits()
        {
            if (!m_IsDisposed)
            {
                m_Project.CommitPendingEdits();
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Looks for the selected detail of the host project
        /// </summary>
        /// <returns>Selected view-model if any, null otherwise</returns>
        private ViewModel GetDetailsCurrent()
        {
            // The search order is the project, buildings in order, then ungrouped zones. The first
            // selected item found wins.
            ViewModel result = m_Project.IsSelected ? m_Project : null;

            if (result == null)
            {
                foreach (var building in m_Project.Buildings)
                {
                    result = building.IsSelected
                        ? building
                        : building.Zones.Select(GetSelectedInZone).FirstOrDefault(o => o != null);

                    if (result != null)
                    {
                        break;
                    }
                }
            }

            if (result == null && m_Project.UngroupedZones != null)
            {
                result = m_Project.UngroupedZones.Zones.Select(GetSelectedInZone).FirstOrDefault(o => o != null);
            }

            return result;
        }

        /// <summary>
        /// Looks for the selected item within a zone (the zone itself, its overlap or one of its snapshots)
        /// </summary>
        /// <param name="zone">Zone to look in</param>
        /// <returns>Selected view-model if any, null otherwise</returns>
        private static ViewModel GetSelectedInZone(DetailsZoneViewModel zone)
        {
            // Within a zone the order is the zone, then its overlap, then the first selected
            // snapshot.
            if (zone.IsSelected)
            {
                return zone;
            }

            if (zone.Overlap.IsSelected)
            {
                return zone.Overlap;
            }

            return zone.Snapshots.FirstOrDefault(o => o.IsSelected);
        }

        #endregion Private Methods

        #region Model Tracking Events
        
        /// <summary>
        /// Handles the PropertyChanged event of the item prototypes
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event parameters</param>
        private void Project_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            var project = sender as DetailsProjectViewModel;
            if (project != null)
            {
                if (args.PropertyName == "Name")
                {
                    // The caption is built from the project name, so it follows renames.
                    RaisePropertyChangedEvent("Caption");
                }
            }
        }
        
        #endregion
    }
}
