/*
 * Drives the dialog that merges several projects into one: a proposed project name, the building
 * rows and a switch for merging zones. The constructor subscribes to IsChecked changes on grouped
 * buildings and non-floor zone elements. Each such change, and each toggle of zone merging, reruns
 * UpdateZoneGroupElements. That method first lets every zone group recompute visibility and
 * snapshot counts, then revises new names for checked grouped buildings and visible non-floor
 * zones. MergeCommand needs a valid, untaken name and at least one checked element, and closes the
 * window once App.Features.ZoneCreation agrees. GetSelection then reports, per project, the chosen
 * building and zone names.
 */
using BaseFramework.Extensions;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Base.Enums;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;
using Strings = LorlaTo.Resources.Strings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
    public class ProjectCombinationViewModel : DataErrorInfoViewModel
    {
        private readonly AppearanceType m_AppearanceTypeCurrent;
        private String m_Name;
        /// <summary>
        /// Names the combined project may not use, compared case-insensitively in IsNameLegal.
        /// </summary>
        private readonly List<String> m_IllegalNames;
        private readonly ObservableCollection<ProjectCombinationBuildingElementViewModel> m_Buildings;
        /// <summary>
        /// Number of projects being merged; it is used only to format MergeCommandName, and the
        /// constructor requires it to be above zero.
        /// </summary>
        private readonly Int32 m_ProjectCount;
        /// <summary>
        /// Fixed at construction; IsZoneMergingEnabled starts with this value.
        /// </summary>
        private readonly Boolean m_IsZoneMergingAvailable;
        private Boolean m_IsZoneMergingEnabled;


        public String Name
        {
            get
            {
                return (m_Name);
            }

            set
            {
                if (value == null)
                {
                    throw (new PropertyAssignmentException(value, nameof(Name)));
                }

                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChangedEvent(nameof(Name));
                }
            }
        }

        public ReadOnlyObservableCollection<ProjectCombinationBuildingElementViewModel> Buildings
        {
            get
            {
                return (new ReadOnlyObservableCollection<ProjectCombinationBuildingElementViewModel>(m_Buildings));
            }
        }

        public Boolean IsZoneMergingAvailable
        {
            get
            {
                return (m_IsZoneMergingAvailable);
            }
        }

        public Boolean IsZoneMergingEnabled
        {
            get
            {
                return (m_IsZoneMergingEnabled);
            }

            set
            {
                if (m_IsZoneMergingEnabled != value)
                {
                    m_IsZoneMergingEnabled = value;
                    RaisePropertyChangedEvent(nameof(IsZoneMergingEnabled));
                    // Every zone group and every revised name depends on this flag, so they are
                    // all recomputed right after the change is announced.
                    UpdateZoneGroupElements();
                }
            }
        }

        public ICommand MergeCommand
        {
            get
            {
                Operation<Window> command = window =>
                {
                    // Short-circuit order matters: IsNameLegal can show an alert and rename the
                    // project, so it runs only once the window is present and Name has no
                    // validation error.
                    if ((window != null) && (!HasDataErrors()) && (IsNameLegal()))
                    {
                        // The last argument is the number of checked origin elements across all
                        // buildings and groups; only a true result closes the dialog.
                        if (App.Features.ZoneCreation(true,
                                m_AppearanceTypeCurrent,
                                false,
                                m_Buildings.SelectMany(o => o.ZoneGroups).SelectMany(o => o.OriginElements).Count(o => o.IsChecked)))
                        {
                            // Setting DialogResult on a WPF window shown as a dialog closes it.
                            window.DialogResult = true;
                        }
                    }
                };

                Condition<Window> canCommand = window =>
                {
                    // IsNameLegal is left out here so that re-querying the command never pops up
                    // an alert; a name that is already taken is caught only when the command runs.
                    return ((window != null) &&
                            (!HasDataErrors()) &&
                            (0 < m_Buildings.SelectMany(o => o.ZoneGroups).SelectMany(o => o.OriginElements).Count(o => o.IsChecked)));
                };

                return (Create(command, canCommand));
            }
        }

        public String MergeCommandName
        {
            get
            {
                return (String.Format(Strings.Doc.Button_MergeProjects, m_ProjectCount));
            }
        }

        public String SourceText
        {
            get
            {
                // If every building is ungrouped, or there are none, the zone-only wording is
                // used.
                if (!m_Buildings.Any(o => !o.IsUngrouped))
                {
                    return (Strings.Doc.Text_SourceZones);
                }

                return (Strings.Doc.Text_SourceBuildingsAndZones);
            }
        }

        public String DestinationText
        {
            get
            {
                if (!m_Buildings.Any(o => !o.IsUngrouped))
                {
                    return (Strings.Doc.Text_DestinationZones);
                }

                return (Strings.Doc.Text_DestinationBuildingsAndZones);
            }
        }

        public ProjectCombinationViewModel(AppearanceType appearance,
                                           IEnumerable<String> illegalNames,
                                           IEnumerable<ProjectCombinationBuildingElementViewModel> buildings,
                                           Int32 count)
        {
            // Rejects values cast from integers that match no AppearanceType member.
            if (!Enum.IsDefined(typeof(AppearanceType), appearance))
            {
                throw (new ParameterException(nameof(appearance), appearance, null));
            }

            if (illegalNames == null)
            {
                throw (new ParameterException(nameof(illegalNames), illegalNames, null));
            }

            if ((buildings == null) ||
                (buildings.Any(o => o == null)))
            {
                throw (new ParameterException(nameof(buildings), buildings, null));
            }

            if (count <= 0)
            {
                throw (new ParameterException(nameof(count), count, null));
            }

            m_AppearanceTypeCurrent = appearance;
            // The default name is revised against the caller's illegal names before m_IllegalNames
            // is stored, so this uses the parameter directly.
            m_Name = Naming.Revise(DocHelper.GetDefaultCombinedProjectName(),
                        illegalNames,
                        true,
                        null,
                        false,
                        Naming.Rule.Project);

            // Copied so that later checks do not enumerate the caller's sequence again.
            m_IllegalNames = new List<String>(illegalNames);
            m_Buildings = new ObservableCollection<ProjectCombinationBuildingElementViewModel>(buildings);
            m_ProjectCount = count;
            // Merging is offered only when some ungrouped building has a zone group with at least
            // two origin elements. For example, one ungrouped building with groups of 1 and 3
            // elements makes it available, while buildings that are all grouped do not.
            m_IsZoneMergingAvailable = buildings.Any(b => (b.IsUngrouped && b.ZoneGroups.Any(o => (2 <= o.OriginElements.Count))));
            m_IsZoneMergingEnabled = m_IsZoneMergingAvailable;

            foreach (var building in m_Buildings)
            {
                // Ungrouped buildings are not watched; their check cascade still reaches the
                // update through the element subscriptions below.
                if (!building.IsUngrouped)
                {
                    building.PropertyChanged += Building_PropertyChanged;
                }

                foreach (var element in building.ZoneGroups.SelectMany(o => o.OriginElements))
                {
                    // Floor elements are never subscribed, so checking them does not rerun the
                    // update, and the naming pass skips them too.
                    if (!element.IsFloor)
                    {
                        element.PropertyChanged += Element_PropertyChanged;
                    }
                }
            }

            // Runs once so that the starting target lists, snapshot counts and new names match the
            // initial all-checked state.
            UpdateZoneGroupElements();
            RegisterDataErrorInfoProperty(nameof(Name));
        }

        protected override String OnDataErrorInfoProperty(String name)
        {
            String error = null;

            if (name == nameof(Name))
            {
                // A null return means Name is valid; otherwise the message lists the characters
                // the project rule disallows.
                if (!Naming.IsLegal(m_Name, Naming.Rule.Project))
                {
                    error = String.Format(Strings.Doc.Text_IllegalName, Naming.GetIllegalCharactersInString(Naming.Rule.Project));
                }
            }

            return (error);
        }

        public IEnumerable<(ProjectBase project, IEnumerable<String> buildings, IEnumerable<String> zones)> GetSelection()
        {
            // Keyed by project: Item1 collects building names and Item2 collects zone names.
            var ret = new Dictionary<ProjectBase, (List<String>, List<String>)>();
            foreach (var building in m_Buildings)
            {
                // Building names come only from checked grouped buildings with a project. The
                // current name is reported, not BuildingNewName.
                if (!building.IsUngrouped && building.IsChecked && building.Project.IsNotNull())
                {
                    if (!ret.TryGetValue(building.Project, out var temp))
                    {
                        temp = (new List<String>(), new List<String>());
                        ret.Add(building.Project, temp);
                    }

                    temp.Item1.Add(building.BuildingCurrentName);
                }


                // Zones are read from every building, including unchecked and ungrouped ones,
                // whenever the element itself is checked. Elements hidden by merging stay checked,
                // so they are still reported. ZoneName is used, not DisplayNewName.
                foreach (var item in building.ZoneGroups.SelectMany(o => o.OriginElements))
                {
                    if (item.IsChecked)
                    {
                        if (!ret.TryGetValue(item.Project, out var temp))
                        {
                            temp = (new List<String>(), new List<String>());
                            ret.Add(item.Project, temp);
                        }

                        temp.Item2.Add(item.ZoneName);
                    }
                }
            }

            // Each tuple is in the declared order: project, building names, then zone names.
            return (ret.Select(o => (o.Key, o.Value.Item1.AsEnumerable<String>(), o.Value.Item2.AsEnumerable<String>())));
        }

        private Boolean IsNameLegal()
        {
            Boolean ret = false;
            // "Project A" and "project a" count as the same, taken name.
            if (!m_IllegalNames.Any(o => (String.Equals(o, m_Name, StringComparison.InvariantCultureIgnoreCase))))
            {
                ret = true;
            }
            else
            {
                // Proposes a revised name in an alert. Confirming assigns it through Name, so
                // bindings update; any other answer returns false and the merge does not run.
                var newName = Naming.Revise(m_Name, m_IllegalNames, true, null, false, Naming.Rule.Project);
                if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(newName)) == DgBoxButtonResult.Ok)
                {
                    Name = newName;
                    ret = true;
                }
            }

            return (ret);
        }

        private void UpdateZoneGroupElements()
        {
            // This pass must finish first, because the naming pass below reads the IsVisible
            // values it sets.
            foreach (var building in m_Buildings)
            {
                foreach (var origin in building.ZoneGroups)
                {
                    origin.UpdateZoneGroupElements(m_IsZoneMergingEnabled);
                }
            }

            // Names already handed out in this pass. Buildings and zones use separate lists, so a
            // zone name is never revised against a building name.
            var zoneNames = new List<String>();
            var buildingsNames = new List<String>();
            foreach (var building in m_Buildings)
            {
                if (building.IsChecked && !building.IsUngrouped)
                {
                    // Each name is revised against the names given to earlier buildings in list
                    // order, and the result is then added to the list. Unchecked or ungrouped
                    // buildings keep whatever BuildingNewName they last had.
                    building.BuildingNewName = Naming.Revise(building.BuildingCurrentName, buildingsNames, true, null, false, Naming.Rule.Building);
                    buildingsNames.Add(building.BuildingNewName);
                }

                foreach (var element in building.ZoneGroups.SelectMany(o => o.OriginElements))
                {
                    if (!element.IsFloor)
                    {
                        // Hidden non-floor elements fall back to their own ZoneName and reserve
                        // nothing, so they do not affect later names. Floor elements'
                        // DisplayNewName is left untouched.
                        if (element.IsVisible)
                        {
                            element.DisplayNewName = Naming.Revise(element.ZoneName, zoneNames, true, null, false, Naming.Rule.Zone);
                            zoneNames.Add(element.DisplayNewName);
                        }
                        else
                        {
                            element.DisplayNewName = element.ZoneName;
                        }
                    }
                }
            }
        }

        private void Element_PropertyChanged(Object sender, PropertyChangedEventArgs args)
        {
            // The update itself sets only IsVisible, ZoneNewSnapshotCount, DisplayNewName and
            // BuildingNewName, so reacting to IsChecked alone keeps it from triggering itself.
            if ((sender is ProjectCombinationZoneGroupElementViewModel) &&
                (args.PropertyName == nameof(ProjectCombinationZoneGroupElementViewModel.IsChecked)))
            {
                UpdateZoneGroupElements();
            }
        }

        private void Building_PropertyChanged(Object sender, PropertyChangedEventArgs args)
        {
            // A building toggle cascades to its elements first, each non-floor element reruns the
            // update, and this handler then runs it once more.
            if ((sender is ProjectCombinationBuildingElementViewModel) &&
                (args.PropertyName == nameof(ProjectCombinationBuildingElementViewModel.IsChecked)))
            {
                UpdateZoneGroupElements();
            }
        }
    }
}
