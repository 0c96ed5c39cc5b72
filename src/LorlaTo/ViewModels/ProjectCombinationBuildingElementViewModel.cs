/*
 * Holds one building row of the project-combination dialog: the project it comes from, a
 * background color, its zone groups, its current name, an editable new name, a check state and
 * whether the row stands for ungrouped zones. Checking or unchecking the building pushes the same
 * state down to every origin element of every one of its zone groups. ProjectCombinationViewModel
 * listens to these changes and rewrites BuildingNewName with a revised name whenever it recomputes
 * the dialog.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace LorlaTo.ViewModels
{
    public class ProjectCombinationBuildingElementViewModel: ViewModel
    {
        private readonly ProjectBase m_Project;
        private readonly Color m_BackgroundColor;
        /// <summary>
        /// Nothing in this class adds or removes groups after construction; ZoneGroups hands out a
        /// new read-only wrapper over this collection on every get.
        /// </summary>
        private readonly ObservableCollection<ProjectCombinationZoneGroupViewModel> m_ZoneGroups;
        private readonly string m_BuildingCurrentName;
        /// <summary>
        /// Starts equal to the current name; ProjectCombinationViewModel later overwrites it with a
        /// name revised against the other buildings' new names.
        /// </summary>
        private string m_BuildingNewName;
        private Boolean m_IsChecked;
        private readonly Boolean m_IsUngrouped;


        public ProjectBase Project
        {
            get
            {
                return (m_Project);
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return (m_BackgroundColor);
            }
        }

        public ReadOnlyObservableCollection<ProjectCombinationZoneGroupViewModel> ZoneGroups
        {
            get
            {
                return (new ReadOnlyObservableCollection<ProjectCombinationZoneGroupViewModel>(m_ZoneGroups));
            }
        }

        public String BuildingCurrentName
        {
            get
            {
                return (m_BuildingCurrentName);
            }
        }

        public String BuildingNewName
        {
            get
            {
                return (m_BuildingNewName);
            }

            set
            {
                // Null is rejected, but an empty string is accepted.
                if (value == null)
                {
                    throw (new PropertyAssignmentException(value, nameof(BuildingNewName)));
                }

                if (m_BuildingNewName != value)
                {
                    m_BuildingNewName = value;
                    RaisePropertyChangedEvent(nameof(BuildingNewName));
                }
            }
        }

        public Boolean IsChecked
        {
            get
            {
                return (m_IsChecked);
            }

            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    // Elements are updated before this building raises its own IsChecked change.
                    // Each element raises its own change too, so a listener on both sees the
                    // element changes first.
                    foreach (var zoneGroup in m_ZoneGroups)
                    {
                        foreach (var element in zoneGroup.OriginElements)
                        {
                            element.IsChecked = m_IsChecked;
                        }
                    }

                    RaisePropertyChangedEvent(nameof(IsChecked));
                }
            }
        }

        public Boolean IsUngrouped
        {
            get
            {
                return (m_IsUngrouped);
            }
        }

        public Boolean HasBuildingName
        {
            get
            {
                // Null or "" both count as having no name.
                return (!String.IsNullOrEmpty(BuildingCurrentName));
            }
        }

        public ProjectCombinationBuildingElementViewModel(IEnumerable<ProjectCombinationZoneGroupViewModel> groups,
                                                          ProjectBase project,
                                                          Color background,
                                                          String bCurrentName,
                                                          Boolean isUngrouped)
        {
            // Only the groups are validated; project, color and name may be null, which is why
            // GetSelection checks Project before using it.
            if ((groups == null) ||
                (groups.Any(o => o == null)))
            {
                throw (new ParameterException(nameof(groups), groups, null));
            }

            m_Project = project;
            m_BackgroundColor = background;
            // Copies the sequence, so later changes to the caller's collection are not seen here.
            m_ZoneGroups = new ObservableCollection<ProjectCombinationZoneGroupViewModel>(groups);
            m_BuildingCurrentName = bCurrentName;
            m_BuildingNewName = bCurrentName;
            // Starts checked to match the elements, whose own constructor also starts them
            // checked.
            m_IsChecked = true;
            m_IsUngrouped = isUngrouped;
        }
    }
}
